using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.Geometry
{
    /// <summary>
    /// Orders curves by where their middle point lies along a direction: nearer the start of
    /// the direction first; with descending the other way round. Null curves come first.
    /// </summary>
    public class CurveByDirectionComparer : IComparer<Curve>
    {
        private readonly XYZ _direction;
        private readonly bool _descending;
        private const double Tolerance = 1e-6;

        public CurveByDirectionComparer(XYZ direction, bool descending = false)
        {
            _direction = direction.Normalize();
            _descending = descending;
        }

        public int Compare(Curve x, Curve y)
        {
            if (ReferenceEquals(x, y))
                return 0;
            if (x == null)
                return -1;
            if (y == null)
                return 1;
            var delta = (x.Evaluate(0.5, true) - y.Evaluate(0.5, true)).DotProduct(_direction);
            var result = delta > Tolerance ? 1 : delta < -Tolerance ? -1 : 0;
            return _descending ? -result : result;
        }
    }
}
