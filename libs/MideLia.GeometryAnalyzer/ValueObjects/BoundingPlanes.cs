using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace MideLia.GeometryAnalyzer.ValueObjects
{
    /// <summary>
    /// The six planes bounding a box-shaped element or frame: left, right, top, bottom, front
    /// and back. Each plane's normal points into the box, so a point inside lies at a positive
    /// distance from every plane. StartPlaneForDistance is the plane distances along the member
    /// are measured from (the left plane unless set).
    /// </summary>
    public class BoundingPlanes
    {
        private Plane _startPlaneForDistance;

        public BoundingPlanes(Plane left, Plane right, Plane top, Plane bottom, Plane front, Plane back)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            Front = front;
            Back = back;
        }

        public Plane Left { get; set; }
        public Plane Right { get; set; }
        public Plane Top { get; set; }
        public Plane Bottom { get; set; }
        public Plane Front { get; set; }
        public Plane Back { get; set; }

        public Plane StartPlaneForDistance
        {
            get { return _startPlaneForDistance ?? Left; }
            set { _startPlaneForDistance = value; }
        }

        /// <summary>
        /// Where the box's four long edges (left-bottom, right-bottom, right-top, left-top,
        /// in that order) cross the given plane. Edges parallel to the plane are skipped.
        /// </summary>
        public List<XYZ> GetCornerPointsOfPlanesIntersectingPlane(Plane plane)
        {
            var result = new List<XYZ>();
            var pairs = new[]
            {
                new[] { Left, Bottom }, new[] { Right, Bottom }, new[] { Right, Top }, new[] { Left, Top }
            };
            foreach (var pair in pairs)
            {
                var point = ThreePlanesPoint(pair[0], pair[1], plane);
                if (point != null)
                    result.Add(point);
            }
            return result;
        }

        /// <summary>The point where three planes meet, or null when two of them are parallel.</summary>
        public static XYZ ThreePlanesPoint(Plane a, Plane b, Plane c)
        {
            if (a == null || b == null || c == null)
                return null;
            var n1 = a.Normal;
            var n2 = b.Normal;
            var n3 = c.Normal;
            var denominator = n1.DotProduct(n2.CrossProduct(n3));
            if (System.Math.Abs(denominator) < 1e-12)
                return null;
            var d1 = n1.DotProduct(a.Origin);
            var d2 = n2.DotProduct(b.Origin);
            var d3 = n3.DotProduct(c.Origin);
            return (n2.CrossProduct(n3) * d1 + n3.CrossProduct(n1) * d2 + n1.CrossProduct(n2) * d3) / denominator;
        }
    }
}
