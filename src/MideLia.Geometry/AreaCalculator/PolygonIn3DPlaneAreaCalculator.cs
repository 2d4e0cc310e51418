using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Geometry.AreaCalculator
{
    /// <summary>Area of a flat polygon lying in any plane in space.</summary>
    public static class PolygonIn3DPlaneAreaCalculator
    {
        /// <summary>
        /// The area of the polygon through the points in order (closing back to the first),
        /// by Newell's method: half the length of the summed cross products of consecutive
        /// vertices. Fewer than three points give 0.
        /// </summary>
        public static double GetPolygonArea(IList<XYZ> points)
        {
            if (points == null || points.Count < 3)
                return 0;
            var sum = XYZ.Zero;
            for (var i = 0; i < points.Count; i++)
            {
                var current = points[i];
                var next = points[(i + 1) % points.Count];
                sum = sum + current.CrossProduct(next);
            }
            return sum.GetLength() / 2.0;
        }
    }
}
