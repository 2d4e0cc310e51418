using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Geometry.Comparers
{
    /// <summary>
    /// Orders points by how far they lie along a direction: a point farther along the
    /// direction is greater. Points closer than the tolerance along it are equal.
    /// </summary>
    public class XYZ_ByDirectionComparer : IComparer<XYZ>
    {
        private readonly XYZ _direction;
        private readonly double _tolerance;

        public XYZ_ByDirectionComparer(XYZ direction, double tolerance = 1e-6)
        {
            _direction = direction.Normalize();
            _tolerance = tolerance;
        }

        public int Compare(XYZ x, XYZ y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            var delta = (x - y).DotProduct(_direction);
            if (delta > _tolerance)
                return 1;
            if (delta < -_tolerance)
                return -1;
            return 0;
        }

        /// <summary>True when first lies farther along the direction than second.</summary>
        public bool IsGreater(XYZ first, XYZ second)
        {
            return Compare(first, second) > 0;
        }
    }
}
