using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality
{
    /// <summary>
    /// Two vectors are equal when they are parallel, pointing the same way or opposite ways.
    /// </summary>
    public class ParallelVectorEqualityComparer : IEqualityComparer<XYZ>
    {
        private const double Tolerance = 1e-6;

        public bool Equals(XYZ vector1, XYZ vector2)
        {
            if (ReferenceEquals(vector1, vector2))
            {
                return true;
            }
            if (vector1 == null || vector2 == null || vector1.IsZeroLength() || vector2.IsZeroLength())
            {
                return false;
            }

            return vector1.Normalize().CrossProduct(vector2.Normalize()).GetLength() < Tolerance;
        }

        /// <summary>
        /// Hashes the unit vector turned to a fixed sense (first non-zero coordinate positive) and
        /// rounded, so parallel and opposite vectors share a bucket.
        /// </summary>
        public int GetHashCode(XYZ vector)
        {
            if (vector == null || vector.IsZeroLength())
            {
                return 0;
            }

            var unit = vector.Normalize();
            var sign = Math.Abs(unit.X) > Tolerance ? Math.Sign(unit.X)
                : Math.Abs(unit.Y) > Tolerance ? Math.Sign(unit.Y) : Math.Sign(unit.Z);
            unit = unit.Multiply(sign);
            unchecked
            {
                var hash = Math.Round(unit.X, 3).GetHashCode();
                hash = hash * 397 ^ Math.Round(unit.Y, 3).GetHashCode();
                return hash * 397 ^ Math.Round(unit.Z, 3).GetHashCode();
            }
        }
    }
}
