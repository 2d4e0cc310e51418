using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The left run of a plate profile: from the frame's left end up to the profile center.
    /// </summary>
    public class LeftProfileSegmentGroup<T> : ProfileSegmentGroup<T> where T : ProfileSegment
    {
    }
}
