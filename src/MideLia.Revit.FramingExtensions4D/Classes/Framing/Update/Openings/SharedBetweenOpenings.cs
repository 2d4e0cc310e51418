using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    /// <summary>
    /// An item (a line, a segment) of a joined opening together with the uids of the openings it is
    /// shared between, left to right: the first uid is the leftmost opening, the last the rightmost.
    /// </summary>
    public class SharedBetweenOpenings<T>
    {
        public SharedBetweenOpenings(T item, List<string> sharedBetween)
        {
            Item = item;
            SharedBetween = sharedBetween != null ? new List<string>(sharedBetween) : new List<string>();
        }

        /// <summary>
        /// The shared item.
        /// </summary>
        public T Item { get; set; }

        /// <summary>
        /// Uids of the openings sharing the item, left to right.
        /// </summary>
        public List<string> SharedBetween { get; set; }
    }
}
