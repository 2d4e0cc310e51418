// Stands in for the host's API (Autodesk.Revit.DB.Line): a straight line; the raw parameter is the distance from Origin.
namespace Autodesk.Revit.DB
{
    public class Line : Curve
    {
        private Line(XYZ origin, XYZ direction)
        {
            Origin = origin;
            Direction = direction;
        }

        /// <summary>Start point for a bound line, the defining point for an unbound one.</summary>
        public XYZ Origin { get; private set; }

        /// <summary>Unit direction.</summary>
        public XYZ Direction { get; private set; }

        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            var length = endpoint1.DistanceTo(endpoint2);
            // This stub rejects only lines shorter than 1e-6, far below Revit's short-curve
            // tolerance of about 1/32 inch (Application.ShortCurveTolerance), so it accepts short
            // lines that Revit refuses.
            if (length < 1.0e-6)
            {
                throw new Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            }
            var line = new Line(endpoint1, endpoint2.Subtract(endpoint1).Normalize());
            line.MakeBound(0, length);
            return line;
        }

        public static Line CreateUnbound(XYZ origin, XYZ direction)
        {
            if (direction.IsZeroLength())
            {
                throw new Exceptions.ArgumentException("The direction is zero length.");
            }
            return new Line(origin, direction.Normalize());
        }

        internal override XYZ PointAt(double parameter)
        {
            return Origin.Add(Direction.Multiply(parameter));
        }

        internal override XYZ DerivativeAt(double parameter, int order)
        {
            return order == 1 ? Direction : XYZ.Zero;
        }

        internal override double ComputeLength(double from, double to)
        {
            return to - from;
        }

        internal override double ClosestParameter(XYZ point)
        {
            return point.Subtract(Origin).DotProduct(Direction);
        }

        internal override Curve CopyCurve()
        {
            var line = new Line(Origin, Direction) { Reference = Reference };
            line.StartParameter = StartParameter;
            line.EndParameter = EndParameter;
            line.IsBound = IsBound;
            return line;
        }

        internal override Curve TransformCurve(Transform transform)
        {
            if (IsBound)
            {
                return CreateBound(transform.OfPoint(GetEndPoint(0)), transform.OfPoint(GetEndPoint(1)));
            }
            return CreateUnbound(transform.OfPoint(Origin), transform.OfVector(Direction));
        }

        public override Curve CreateReversed()
        {
            if (IsBound)
            {
                return CreateBound(GetEndPoint(1), GetEndPoint(0));
            }
            return CreateUnbound(Origin, Direction.Negate());
        }
    }
}
