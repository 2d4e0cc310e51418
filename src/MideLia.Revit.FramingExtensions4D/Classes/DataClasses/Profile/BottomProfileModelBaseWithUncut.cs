using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// A bottom plate profile together with the whole (not cut by openings) segments its runs are
    /// cut from.
    /// </summary>
    public class BottomProfileModelBaseWithUncut : BottomProfileModelBase
    {
        public ProfileSegmentGroup<BottomProfileSegment> UnCutSegmentGroup { get; set; } = new ProfileSegmentGroup<BottomProfileSegment>();

        /// <summary>
        /// Fits the end segments of this bottom profile to the frame's end planes (see
        /// BottomProfileModelUtils.UpdateTopBottomInnerOffset).
        /// </summary>
        public void UpdateTopBottomInnerOffset(WallFramingManager frameManager, XYZ startToEndDirection)
        {
            if (this is BottomProfileModel model)
            {
                BottomProfileModelUtils.UpdateTopBottomInnerOffset(model, frameManager, startToEndDirection);
            }
        }
    }
}
