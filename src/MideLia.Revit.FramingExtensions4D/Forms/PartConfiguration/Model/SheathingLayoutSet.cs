/*
 * Holds the layouts of the four sheathing layers, an inner and an outer side each with a first and
 * second layer. InitDisplayAttributes gives every layer its localized caption and picture key.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The layouts of the inner and outer sheathing, each for its first and second layer.
    /// </summary>
    public class SheathingLayoutSet
    {
        public SheathingLayoutSideSettings InnerSheathing { get; set; } = new SheathingLayoutSideSettings();

        public SheathingLayoutSideSettings OuterSheathing { get; set; } = new SheathingLayoutSideSettings();

        /// <summary>
        /// Writes into the layer objects present at call time, so a side or layer replaced
        /// afterwards keeps no caption or picture until this runs again.
        /// </summary>
        public void InitDisplayAttributes()
        {
            // The default is empty, so a key without localized text leaves the layer with an empty
            // caption.
            InnerSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstInnerLayer", "");
            InnerSheathing.SecondLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondInnerLayer", "");
            InnerSheathing.FirstLayer.DisplayImage = "I1";
            InnerSheathing.SecondLayer.DisplayImage = "I2";
            OuterSheathing.FirstLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionFirstOuterLayer", "");
            OuterSheathing.SecondLayer.DisplayName = FramingLocalizationUtils.GetString("globalCaptionSecondOuterLayer", "");
            OuterSheathing.FirstLayer.DisplayImage = "O1";
            OuterSheathing.SecondLayer.DisplayImage = "O2";
        }
    }
}
