/*
 * Groups inner and outer sheathing, each with two layers, into one set of opening offsets, and
 * fills in what the UI shows for each of the four layers. Both sides and their layers start as new
 * instances, so InitDisplayAttributes works on a fresh set. It needs every side and layer to be
 * non-null, which a setter assigning null would break.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    public class SheathingAdditionalOpeningOffsetSet
    {
        private SheathingAdditionalOpeningOffset _innerSheathing = new SheathingAdditionalOpeningOffset();
        private SheathingAdditionalOpeningOffset _outerSheathing = new SheathingAdditionalOpeningOffset();

        public SheathingAdditionalOpeningOffsetSet()
        {
        }

        public SheathingAdditionalOpeningOffset InnerSheathing
        {
            get => _innerSheathing;
            set => _innerSheathing = value;
        }

        public SheathingAdditionalOpeningOffset OuterSheathing
        {
            get => _outerSheathing;
            set => _outerSheathing = value;
        }

        /// <summary>
        /// Writes a localized caption, looked up by key, and a short image key onto each layer
        /// object. Replacing a side or layer after this call drops these values, so it has to run
        /// again after such a replacement.
        /// </summary>
        public void InitDisplayAttributes()
        {
            InnerSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstInnerLayer", "");
            InnerSheathing.SecondLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondInnerLayer", "");
            InnerSheathing.FirstLayer.DisplayImage = "I1";
            InnerSheathing.SecondLayer.DisplayImage = "I2";
            OuterSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstOuterLayer","");
            OuterSheathing.SecondLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondOuterLayer","");
            OuterSheathing.FirstLayer.DisplayImage = "O1"; 
            OuterSheathing.SecondLayer.DisplayImage = "O2";
        }
    }
}
