using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// The segments of one run of a plate profile, in profile order.
    /// </summary>
    public class ProfileSegmentGroup<T> where T : ProfileSegment
    {
        private List<T> _segments = new List<T>();

        public List<T> Segments { get => _segments; set => _segments = value; }
    }
}
