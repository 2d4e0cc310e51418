/*
 * Bay positions for noggings, from both, start or end sides to L and L butt corner variants, each
 * with a Localized key and caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum BaysPossitionType
    {
        [Localized("globalCaptionBaysPossitionTypeBoth", "Both")]BothSides,
        [Localized("globalCaptionBaysPossitionTypeStart", "Start")]StartSide,
        [Localized("globalCaptionBaysPossitionTypeEnd", "End")]EndSide,
        /// <summary>
        /// The corner members follow the three side members, so LCorner is value 3 and
        /// LButtOuterCorner is value 8.
        /// </summary>
        [Localized("globalCaptionLConnection", "L Corner")]LCorner,
        [Localized("globalCaptionLConnectionOuter", "L - Outer Corner")]LOuterCorner,
        [Localized("globalCaptionLConnectionInner", "L - Inner Corner")]LInnerCorner,
        [Localized("globalCaptionLButtConnection", "L Butt")]LButt,
        [Localized("globalCaptionLButtConnectionInner", "L Butt - Inner Corner")]LButtInnerCorner,
        [Localized("globalCaptionLButtConnectionOuter", "L Butt - Outer Corner")]LButtOuterCorner
    }
}
