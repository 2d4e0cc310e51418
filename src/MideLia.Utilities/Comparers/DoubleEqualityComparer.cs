using System;
using System.Collections.Generic;

namespace MideLia.Utilities.Comparers
{
    /// <summary>
    /// Treats doubles within DoubleUtilities.Epsilon of each other as equal, e.g. for grouping
    /// distances.
    /// </summary>
    public class DoubleEqualityComparer : IEqualityComparer<double>
    {
        public bool Equals(double x, double y)
        {
            return DoubleUtilities.IsDoublesEqual(x, y);
        }

        /// <summary>
        /// All values hash alike, so grouping and dictionaries always fall back to Equals: a
        /// tolerance comparison has no hash that keeps every pair of near-equal values together.
        /// </summary>
        public int GetHashCode(double obj)
        {
            return 0;
        }
    }
}
