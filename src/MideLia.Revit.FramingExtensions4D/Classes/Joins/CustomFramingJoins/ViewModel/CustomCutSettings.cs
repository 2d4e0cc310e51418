using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// Pair of cut types for a place where the first member is trimmed by the second: CutType for
    /// the first, CutEndsType for the second.
    /// </summary>
    public class CustomCutSettings
    {
        /// <summary>
        /// When 1st instance is trimmed by second
        /// </summary>
        public BridgingCutType CutType { get; set; }

        /// <summary>
        /// Cut of the second instance, when 1st instance is trimmed by second
        /// </summary>
        public BridgingCutType CutEndsType { get; set; }

        public CustomCutSettings()
        {

        }

        public CustomCutSettings(BridgingCutType cutType, BridgingCutType cutEndsType)
        {
            CutType = cutType;
            CutEndsType = cutEndsType;
        }
    }
}
