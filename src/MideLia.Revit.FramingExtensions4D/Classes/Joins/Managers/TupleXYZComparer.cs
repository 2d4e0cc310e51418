using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Split;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.Managers
{
    /// <summary>
    /// Orders split points (a point with its split) along a direction: the point met first when
    /// going along the direction comes first. Points level along the direction keep their order.
    /// </summary>
    public class TupleXYZComparer : IComparer<Tuple<XYZ, SegmentSplitInfo>>
    {
        private const double Tolerance = 1e-9;

        private readonly XYZ _direction;
        private readonly Document _doc;

        public TupleXYZComparer(XYZ direction, Document doc)
        {
            _direction = direction != null && !direction.IsZeroLength() ? direction.Normalize() : XYZ.BasisX;
            _doc = doc;
        }

        public int Compare(Tuple<XYZ, SegmentSplitInfo> x, Tuple<XYZ, SegmentSplitInfo> y)
        {
            if (ReferenceEquals(x, y))
            {
                return 0;
            }
            if (x?.Item1 == null)
            {
                return y?.Item1 == null ? 0 : -1;
            }
            if (y?.Item1 == null)
            {
                return 1;
            }
            double delta = x.Item1.DotProduct(_direction) - y.Item1.DotProduct(_direction);
            if (Math.Abs(delta) < Tolerance)
            {
                return 0;
            }
            return delta < 0 ? -1 : 1;
        }
    }
}
