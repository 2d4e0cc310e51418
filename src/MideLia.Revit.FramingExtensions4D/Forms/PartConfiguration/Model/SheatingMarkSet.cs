/*
 * Groups the inner and outer sheathing side settings, two layers each, and fills in the names and
 * image keys that the four layers show.
 */
using System.Text;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheatingMarkSet
    {
        private SheathingMarkSideSettings _innerSheathing = new SheathingMarkSideSettings();
        private SheathingMarkSideSettings _outerSheathing = new SheathingMarkSideSettings();


        public SheatingMarkSet()
        {
        }

        public SheathingMarkSideSettings InnerSheathing
        {
            get { return _innerSheathing; }
            set { _innerSheathing = value; }
        }

        public SheathingMarkSideSettings OuterSheathing
        {
            get { return _outerSheathing; }
            set { _outerSheathing = value; }
        }


        /// <summary>
        /// Writes a localized name and an image key into each of the four layers. It acts only on
        /// the objects present at call time, so a side replaced later through a setter lacks these
        /// values until this runs again. A null side throws.
        /// </summary>
        public void InitDisplayAttributes()
        {
            InnerSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstInnerLayer");
            InnerSheathing.SecondLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondInnerLayer");
            InnerSheathing.FirstLayer.DisplayImage = "I1";
            InnerSheathing.SecondLayer.DisplayImage = "I2";

            OuterSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstOuterLayer");
            OuterSheathing.SecondLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondOuterLayer");
            OuterSheathing.FirstLayer.DisplayImage = "O1";
            OuterSheathing.SecondLayer.DisplayImage = "O2";
        }
    }
}
