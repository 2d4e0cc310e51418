namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// The two runs of a bottom plate profile. A bottom pad of the frame is kept in this form.
    /// </summary>
    public class BottomProfileModelBase
    {
        public LeftProfileSegmentGroup<BottomProfileSegment> LeftSegmentGroup { get; set; } = new LeftProfileSegmentGroup<BottomProfileSegment>();

        public RightProfileSegmentGroup<BottomProfileSegment> RightSegmentGroup { get; set; } = new RightProfileSegmentGroup<BottomProfileSegment>();
    }
}
