namespace MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening
{
    /// <summary>
    /// Which plates a trimmer kind reaches when nothing else is joined to it.
    /// </summary>
    public static class TrimmerTypeExtensions
    {
        /// <summary>
        /// True for the kinds that start on the bottom plate.
        /// </summary>
        public static bool IsTrimmerByDefaultConnectingToBottomFrame(this TrimmerType trimmerType)
        {
            return trimmerType == TrimmerType.BottomFrameToHeader
                   || trimmerType == TrimmerType.BottomFrameToSill
                   || trimmerType == TrimmerType.BottomFrameToTopFrame
                   || trimmerType == TrimmerType.BottomFrameToTopSupportHeader;
        }

        /// <summary>
        /// True for the kinds that end on the top plate.
        /// </summary>
        public static bool IsTrimmerByDefaultConnectingToTopFrame(this TrimmerType trimmerType)
        {
            return trimmerType == TrimmerType.SillToTopFrame
                   || trimmerType == TrimmerType.BottomFrameToTopFrame
                   || trimmerType == TrimmerType.HeaderToTopFrame;
        }
    }
}
