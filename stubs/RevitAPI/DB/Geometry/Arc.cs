// Stands in for the host's API (Autodesk.Revit.DB.Arc): a circular arc; the raw parameter is the angle from XDirection
// towards YDirection, in radians. An unbound arc is the full circle.
using System;

namespace Autodesk.Revit.DB
{
    public class Arc : Curve
    {
        private Arc(XYZ center, double radius, XYZ xDirection, XYZ yDirection)
        {
            Center = center;
            Radius = radius;
            XDirection = xDirection.Normalize();
            YDirection = yDirection.Normalize();
        }

        public XYZ Center { get; private set; }
        public double Radius { get; private set; }
        public XYZ XDirection { get; private set; }
        public XYZ YDirection { get; private set; }
        public XYZ Normal => XDirection.CrossProduct(YDirection).Normalize();

        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (radius <= 0 || endAngle <= startAngle)
            {
                throw new Exceptions.ArgumentException("Invalid radius or angles.");
            }
            // The axes are only normalized here, not checked; the host's Arc.Create throws unless
            // they are unit length and orthogonal.
            var arc = new Arc(center, radius, xAxis, yAxis);
            arc.MakeBound(startAngle, endAngle);
            return arc;
        }

        /// <summary>The arc from end0 through pointOnArc to end1.</summary>
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            var a = end0;
            var b = pointOnArc;
            var c = end1;
            var ab = b.Subtract(a);
            var ac = c.Subtract(a);
            var normal = ab.CrossProduct(ac);
            var n2 = normal.DotProduct(normal);
            if (n2 < 1e-18)
            {
                throw new Exceptions.ArgumentException("The points are collinear.");
            }
            // Circumcentre of the triangle a, b, c.
            var center = a.Add(normal.CrossProduct(ab).Multiply(ac.DotProduct(ac))
                .Add(ac.CrossProduct(normal).Multiply(ab.DotProduct(ab))).Divide(2 * n2));
            var radius = center.DistanceTo(a);
            // The normal a->b->c makes the arc run counter-clockwise from end0 through pointOnArc to end1.
            var n = normal.Normalize();
            var x = a.Subtract(center).Normalize();
            var y = n.CrossProduct(x).Normalize();
            var arc = new Arc(center, radius, x, y);
            var endAngle = arc.AngleOf(c);
            if (endAngle < 1e-12)
            {
                endAngle = 2 * Math.PI;
            }
            arc.MakeBound(0, endAngle);
            return arc;
        }

        /// <summary>Angle in [0, 2PI) of the point's projection around the centre.</summary>
        internal double AngleOf(XYZ point)
        {
            var d = point.Subtract(Center);
            var angle = Math.Atan2(d.DotProduct(YDirection), d.DotProduct(XDirection));
            return angle < 0 ? angle + 2 * Math.PI : angle;
        }

        internal override XYZ PointAt(double parameter)
        {
            return Center.Add(XDirection.Multiply(Radius * Math.Cos(parameter))).Add(YDirection.Multiply(Radius * Math.Sin(parameter)));
        }

        internal override XYZ DerivativeAt(double parameter, int order)
        {
            var c = Math.Cos(parameter);
            var s = Math.Sin(parameter);
            if (order == 1)
            {
                return XDirection.Multiply(-Radius * s).Add(YDirection.Multiply(Radius * c));
            }
            return XDirection.Multiply(-Radius * c).Add(YDirection.Multiply(-Radius * s));
        }

        internal override double ComputeLength(double from, double to)
        {
            return Radius * (to - from);
        }

        internal override double ClosestParameter(XYZ point)
        {
            var angle = AngleOf(point);
            if (IsBound)
            {
                // Bring the angle into the period that starts at the start parameter.
                while (angle < StartParameter - Tolerance)
                {
                    angle += 2 * Math.PI;
                }
                while (angle > StartParameter + 2 * Math.PI)
                {
                    angle -= 2 * Math.PI;
                }
            }
            return angle;
        }

        internal override int TessellationCount()
        {
            return Math.Max(2, (int)Math.Ceiling((EndParameter - StartParameter) / (Math.PI / 16)));
        }

        internal override Curve CopyCurve()
        {
            var arc = new Arc(Center, Radius, XDirection, YDirection) { Reference = Reference };
            arc.StartParameter = StartParameter;
            arc.EndParameter = EndParameter;
            arc.IsBound = IsBound;
            return arc;
        }

        internal override Curve TransformCurve(Transform transform)
        {
            var scale = transform.OfVector(XDirection).GetLength();
            var arc = new Arc(transform.OfPoint(Center), Radius * scale, transform.OfVector(XDirection), transform.OfVector(YDirection));
            arc.StartParameter = StartParameter;
            arc.EndParameter = EndParameter;
            arc.IsBound = IsBound;
            return arc;
        }

        public override Curve CreateReversed()
        {
            if (!IsBound)
            {
                return new Arc(Center, Radius, XDirection, YDirection.Negate());
            }
            // Mirrored frame: the angle t on the reversed arc is -t on this one.
            var arc = new Arc(Center, Radius, XDirection, YDirection.Negate());
            arc.MakeBound(-EndParameter, -StartParameter);
            return arc;
        }
    }
}
