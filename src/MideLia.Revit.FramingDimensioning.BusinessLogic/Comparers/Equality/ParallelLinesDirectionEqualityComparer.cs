/*
 * Compares Revit lines by their direction vectors alone, handing both equality and hashing to a
 * held ParallelVectorEqualityComparer so the two stay consistent.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    public class ParallelLinesDirectionEqualityComparer : IEqualityComparer<Line>
    {
        IEqualityComparer<XYZ> _parallelVectorEqualityComparer;

        public ParallelLinesDirectionEqualityComparer()
        {
            Initialize();
        }

        /// <summary>
        /// Run by the constructor; calling it again replaces the vector comparer.
        /// </summary>
        public void Initialize()
        {
            _parallelVectorEqualityComparer = new ParallelVectorEqualityComparer();
        }

        public bool Equals(Line line1, Line line2)
        {
            return _parallelVectorEqualityComparer.Equals(line1.Direction, line2.Direction);
        }

        public int GetHashCode(Line line)
        {
            // Hashing the same direction that Equals compares keeps equal lines in one hash
            // bucket.
            return _parallelVectorEqualityComparer.GetHashCode(line.Direction);
        }
    }
}
