namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// The two runs of a top plate profile (left up to the profile center, right from the other
    /// end back to it). A top cover of the frame is kept in this form.
    /// </summary>
    public class TopProfileModelBase
    {
        public LeftProfileSegmentGroup<TopProfileSegment> LeftSegmentGroup { get; set; } = new LeftProfileSegmentGroup<TopProfileSegment>();

        public RightProfileSegmentGroup<TopProfileSegment> RightSegmentGroup { get; set; } = new RightProfileSegmentGroup<TopProfileSegment>();
    }
}
