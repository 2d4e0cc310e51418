using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening
{
    /// <summary>
    /// Tells whether the outermost top or bottom plate piece of a frame is cut off by an opening
    /// that reaches the frame's corner; such an end keeps its cut geometry and is not stretched
    /// to the frame end.
    /// </summary>
    public static class CornerCutOutOpeningManager
    {
        /// <summary>
        /// True when the left end (the start) of the leftmost piece is cut by an opening.
        /// </summary>
        public static bool IsMostLeftTopBottomProfileCutByCornerOpening(ProfileSegment segment)
        {
            return segment != null && segment.StartIsCuttedByOpening;
        }

        /// <summary>
        /// True when the right end (the end) of the rightmost piece is cut by an opening.
        /// </summary>
        public static bool IsMostRightTopBottomProfileCutByCornerOpening(ProfileSegment segment)
        {
            return segment != null && segment.EndIsCuttedByOpening;
        }
    }
}
