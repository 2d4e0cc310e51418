using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// A piece of a joined opening (a line or a framing segment) and the uids of the openings it
    /// runs over, ordered from left to right.
    /// </summary>
    public class SharedBetweenOpenings<T>
    {
        public SharedBetweenOpenings()
        {
        }

        public SharedBetweenOpenings(T segment, List<string> sharedBetween)
        {
            Segment = segment;
            SharedBetween = sharedBetween ?? new List<string>();
        }

        public T Segment { get; set; }

        /// <summary>
        /// Uids of the openings sharing the segment, from left to right.
        /// </summary>
        public List<string> SharedBetween { get; set; } = new List<string>();
    }
}
