using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// One dimension line to be drawn: the references it measures, ordered along OrderDirection,
    /// and the line they are measured on. Side is -1 or 1 for the side of the elements the line is
    /// on (left/below or right/above).
    /// </summary>
    public class Measurement : MeasurementBase
    {
        private readonly List<MeasuredReference> _points = new List<MeasuredReference>();

        public Measurement(XYZ orderDirection, int side)
        {
            OrderDirection = orderDirection.Normalize();
            Direction = OrderDirection;
            Side = side;
        }

        public XYZ OrderDirection { get; private set; }

        public int Side { get; set; }

        public IList<MeasuredReference> Points
        {
            get { return _points; }
        }

        /// <summary>
        /// Segments of the dimension: one less than its distinct references, never below zero.
        /// </summary>
        public int TotalSegements
        {
            get { return References.Size > 1 ? References.Size - 1 : 0; }
        }

        /// <summary>
        /// Adds the reference unless one to the same place is already held (kept in
        /// DuplicateReferences), and re-orders References along OrderDirection.
        /// </summary>
        public void Add(MeasuredReference point)
        {
            if (DuplicateReferences.ContainsKey(point.Key) || _points.Any(p => p.Key == point.Key))
            {
                DuplicateReferences[point.Key] = point.Reference;
                return;
            }

            _points.Add(point);
            _points.Sort((a, b) => a.Point.DotProduct(OrderDirection).CompareTo(b.Point.DotProduct(OrderDirection)));
            References = new ReferenceArray();
            foreach (var p in _points)
            {
                References.Append(p.Reference);
            }
        }

        public void AddRange(IEnumerable<MeasuredReference> points)
        {
            foreach (var point in points.ToList())
            {
                Add(point);
            }
        }

        /// <summary>
        /// The line through the given point along OrderDirection, spanning the references.
        /// </summary>
        public void PlaceLineThrough(XYZ point)
        {
            if (_points.Count == 0)
            {
                return;
            }

            var start = _points.First().Point.DotProduct(OrderDirection);
            var end = _points.Last().Point.DotProduct(OrderDirection);
            var basePoint = point - OrderDirection.Multiply(point.DotProduct(OrderDirection));
            if (end - start < 1e-6)
            {
                end = start + 1e-3;
            }

            MeasureLine = Line.CreateBound(basePoint + OrderDirection.Multiply(start), basePoint + OrderDirection.Multiply(end));
        }

        /// <summary>
        /// A measurement with the same direction, side and references.
        /// </summary>
        public Measurement Copy()
        {
            var copy = new Measurement(OrderDirection, Side)
            {
                MeasureLine = MeasureLine,
                MeasurementCategoryType = MeasurementCategoryType
            };
            copy.AddRange(_points);
            return copy;
        }
    }
}
