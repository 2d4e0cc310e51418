using System;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>
    /// Vector questions and helpers: the direction of a curve or between points, comparing
    /// directions (same, either side, parallel, pointing to a side) and picking a side.
    /// </summary>
    public static class VectorUtils
    {
        /// <summary>Tolerance for comparing unit vectors.</summary>
        public const double Tolerance = 1e-6;

        /// <summary>The unit vector from one point to another; zero when the points coincide.</summary>
        public static XYZ GetVector(this XYZ from, XYZ to)
        {
            return SafeNormalize(to - from);
        }

        /// <summary>The unit vector from the curve's start to its end (for an unbound line, its direction).</summary>
        public static XYZ GetVectorOfCurve(this Curve curve)
        {
            if (curve == null)
                return null;
            var line = curve as Line;
            if (line != null && !line.IsBound)
                return SafeNormalize(line.Direction);
            return GetVector(curve.GetEndPoint(0), curve.GetEndPoint(1));
        }

        /// <summary>
        /// The unit vector from one point to another after both are projected onto the plane,
        /// so it lies in the plane.
        /// </summary>
        public static XYZ GetVectorOnPlane(this XYZ from, XYZ to, Plane plane)
        {
            if (plane == null)
                return GetVector(from, to);
            return GetVector(ProjectionUtils.PointProjectionOnPlane(plane, from), ProjectionUtils.PointProjectionOnPlane(plane, to));
        }

        /// <summary>The vector laid into the plane (its part along the plane's normal removed), as a unit vector.</summary>
        public static XYZ GetVectorOnPlane(this XYZ vector, Plane plane)
        {
            if (vector == null || plane == null)
                return vector;
            var normal = plane.Normal.Normalize();
            return SafeNormalize(vector - normal * vector.DotProduct(normal));
        }

        /// <summary>The way the family instance faces.</summary>
        public static XYZ GetFacingOrientation(this FamilyInstance instance)
        {
            return instance?.FacingOrientation;
        }

        /// <summary>True when the vectors point the same way (compared as unit vectors).</summary>
        public static bool IsVectorsEqual(this XYZ first, XYZ second)
        {
            if (first == null || second == null)
                return false;
            return SafeNormalize(first).IsAlmostEqualTo(SafeNormalize(second), Tolerance);
        }

        /// <summary>True when the vectors point the same way or exactly opposite ways.</summary>
        public static bool IsVectorsEqualAnySide(this XYZ first, XYZ second)
        {
            if (first == null || second == null)
                return false;
            return IsVectorsEqual(first, second) || IsVectorsEqual(first, second.Negate());
        }

        /// <summary>True when the vectors are equal or either of them is zero.</summary>
        public static bool IsVectorsEqualOrZero(this XYZ first, XYZ second)
        {
            if (first == null || second == null)
                return false;
            return first.IsZeroLength() || second.IsZeroLength() || IsVectorsEqual(first, second);
        }

        /// <summary>True when the vectors lie along one line, either way round.</summary>
        public static bool IsCollinearVectors(this XYZ first, XYZ second, double tolerance)
        {
            if (first == null || second == null)
                return false;
            return SafeNormalize(first).CrossProduct(SafeNormalize(second)).GetLength() <= tolerance;
        }

        public static bool IsCollinearVectors(this XYZ first, XYZ second)
        {
            return IsCollinearVectors(first, second, Tolerance);
        }

        /// <summary>True when the vectors are parallel (same or opposite direction).</summary>
        public static bool IsParallel(XYZ first, XYZ second)
        {
            return IsCollinearVectors(first, second, Tolerance);
        }

        /// <summary>
        /// True when the vector points to the side of sideVector: their dot product (as unit
        /// vectors) is above the tolerance. Perpendicular vectors point to no side.
        /// </summary>
        public static bool IsVectorPointingToSide(this XYZ vector, XYZ sideVector, double tolerance)
        {
            if (vector == null || sideVector == null)
                return false;
            return SafeNormalize(vector).DotProduct(SafeNormalize(sideVector)) > tolerance;
        }

        public static bool IsVectorPointingToSide(this XYZ vector, XYZ sideVector)
        {
            return IsVectorPointingToSide(vector, sideVector, Tolerance);
        }

        /// <summary>True when the vector points to the side of sideVector, or is zero.</summary>
        public static bool IsVectorPointingToSideOrZero(this XYZ vector, XYZ sideVector)
        {
            if (vector == null)
                return false;
            return vector.IsZeroLength() || IsVectorPointingToSide(vector, sideVector, Tolerance);
        }

        /// <summary>
        /// The vector or its negation, whichever points to the side of the other vector.
        /// </summary>
        public static XYZ PickVector(this XYZ vector, XYZ sideVector)
        {
            if (vector == null || sideVector == null)
                return vector;
            return vector.DotProduct(sideVector) >= 0 ? vector : vector.Negate();
        }

        /// <summary>The unit vector, or the vector itself when it has no length.</summary>
        public static XYZ SafeNormalize(XYZ vector)
        {
            var length = vector.GetLength();
            if (length < 1e-12)
                return vector;
            return vector / length;
        }

        /// <summary>True when the vectors are at right angles.</summary>
        public static bool IsVectorsPerpendicular(this XYZ first, XYZ second)
        {
            if (first == null || second == null)
                return false;
            return Math.Abs(SafeNormalize(first).DotProduct(SafeNormalize(second))) < Tolerance;
        }
    }
}
