using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// What a kind of trimmer runs past: the sill level (it stands on the bottom plate and goes
    /// up beyond the sill) or the header level (it goes up beyond the header, which is then split
    /// by it or supported above it).
    /// </summary>
    public static class TrimmerTypeUtils
    {
        /// <summary>
        /// Global setting for split sill-to-header trimmers: true ties the trimmer's start to the
        /// sill member nearest the header (the top one), false to the bottom one.
        /// </summary>
        public static bool TrimmerConnectsToClosestElementsWhenSplitedSillHeader { get; set; } = true;

        public static bool IsTrimmerAllowingToPassAtSillLevel(TrimmerType trimmerType)
        {
            switch (trimmerType)
            {
                case TrimmerType.BottomFrameToHeader:
                case TrimmerType.BottomFrameToTopFrame:
                case TrimmerType.BottomFrameToTopSupportHeader:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The header kind does not change the answer: a trimmer that goes on to the top plate, to
        /// a support header above, or through a split header passes the header level whatever the
        /// header is made of.
        /// </summary>
        public static bool IsTrimmerAllowingToPassAtHeaderLevel(TrimmerType trimmerType, StudType headerStudType)
        {
            switch (trimmerType)
            {
                case TrimmerType.SillToTopFrame:
                case TrimmerType.BottomFrameToTopFrame:
                case TrimmerType.BottomFrameToTopSupportHeader:
                case TrimmerType.SplittedSillToSplittedHeader:
                case TrimmerType.SillToSplittedHeader:
                    return true;
                default:
                    return false;
            }
        }
    }
}
