using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The right run of a plate profile: filled from the frame's right end back to the profile
    /// center.
    /// </summary>
    public class RightProfileSegmentGroup<T> : ProfileSegmentGroup<T> where T : ProfileSegment
    {
    }
}
