// Stands in for the host's API (Autodesk.Revit.DB.Curve): a parametric curve, bound or unbound, with real evaluation,
// projection and intersection (lines and circular arcs).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class Curve : GeometryObject
    {
        internal const double Tolerance = 1.0e-9;

        protected double StartParameter;
        protected double EndParameter;

        public bool IsBound { get; protected set; }

        public Reference Reference { get; internal set; }

        /// <summary>Point at the raw parameter.</summary>
        internal abstract XYZ PointAt(double parameter);

        /// <summary>Derivative of the given order (1, 2) at the raw parameter.</summary>
        internal abstract XYZ DerivativeAt(double parameter, int order);

        internal abstract Curve CopyCurve();

        internal abstract Curve TransformCurve(Transform transform);

        /// <summary>Nearest raw parameter of the underlying unbound curve.</summary>
        internal abstract double ClosestParameter(XYZ point);

        public double Length => IsBound ? ComputeLength(StartParameter, EndParameter) : double.PositiveInfinity;

        /// <summary>
        /// Here this equals the exact Length, whereas Revit documents ApproximateLength as a quick
        /// estimate that may differ from Length.
        /// </summary>
        public double ApproximateLength => Length;

        internal abstract double ComputeLength(double from, double to);

        public XYZ GetEndPoint(int index)
        {
            CheckBound();
            return PointAt(GetEndParameter(index));
        }

        public double GetEndParameter(int index)
        {
            if (index != 0 && index != 1)
            {
                throw new Exceptions.ArgumentOutOfRangeException(nameof(index));
            }
            return index == 0 ? StartParameter : EndParameter;
        }

        public XYZ Evaluate(double parameter, bool normalized)
        {
            return PointAt(normalized ? ComputeRawParameter(parameter) : parameter);
        }

        public double ComputeRawParameter(double normalizedParameter)
        {
            CheckBound();
            return StartParameter + normalizedParameter * (EndParameter - StartParameter);
        }

        /// <summary>Origin is the point, BasisX the first derivative, BasisY the second, BasisZ their cross product.</summary>
        public Transform ComputeDerivatives(double parameter, bool normalized)
        {
            var raw = normalized ? ComputeRawParameter(parameter) : parameter;
            var t = Transform.Identity;
            t.Origin = PointAt(raw);
            t.BasisX = DerivativeAt(raw, 1);
            t.BasisY = DerivativeAt(raw, 2);
            t.BasisZ = t.BasisX.CrossProduct(t.BasisY);
            return t;
        }

        public bool IsInside(double parameter)
        {
            if (!IsBound)
            {
                return true;
            }
            return parameter >= StartParameter - Tolerance && parameter <= EndParameter + Tolerance;
        }

        public void MakeBound(double startParameter, double endParameter)
        {
            if (endParameter <= startParameter)
            {
                throw new Exceptions.ArgumentException("The end parameter must be greater than the start parameter.");
            }
            StartParameter = startParameter;
            EndParameter = endParameter;
            IsBound = true;
        }

        public void MakeUnbound()
        {
            IsBound = false;
        }

        public Curve Clone()
        {
            return CopyCurve();
        }

        public Curve CreateTransformed(Transform transform)
        {
            return TransformCurve(transform);
        }

        public abstract Curve CreateReversed();

        public IntersectionResult Project(XYZ point)
        {
            var parameter = ClampParameter(ClosestParameter(point), point);
            var onCurve = PointAt(parameter);
            return new IntersectionResult
            {
                XYZPoint = onCurve,
                Parameter = parameter,
                Distance = onCurve.DistanceTo(point),
            };
        }

        public double Distance(XYZ point)
        {
            return Project(point).Distance;
        }

        public IList<XYZ> Tessellate()
        {
            CheckBound();
            var count = TessellationCount();
            var points = new List<XYZ>();
            for (var i = 0; i <= count; i++)
            {
                points.Add(PointAt(StartParameter + (EndParameter - StartParameter) * i / count));
            }
            return points;
        }

        /// <summary>
        /// With the default of one segment, Tessellate gives only the two end points, so a subclass
        /// needs an override to get more; Revit instead chooses the point count from its own
        /// tolerance.
        /// </summary>
        internal virtual int TessellationCount() => 1;

        public SetComparisonResult Intersect(Curve curve)
        {
            return Intersect(curve, out _);
        }

        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = new IntersectionResultArray();
            var overlap = CurveIntersection.Overlap(this, curve);
            if (overlap.HasValue)
            {
                return overlap.Value;
            }
            foreach (var point in CurveIntersection.Points(this, curve))
            {
                resultArray.Append(new IntersectionResult
                {
                    XYZPoint = point,
                    Parameter = ClosestParameterInRange(point),
                });
            }
            return resultArray.IsEmpty ? SetComparisonResult.Disjoint : SetComparisonResult.Overlap;
        }

        internal double ClosestParameterInRange(XYZ point)
        {
            return ClampParameter(ClosestParameter(point), point);
        }

        /// <summary>Keeps the parameter inside the bounds, taking the nearer end when it falls outside.</summary>
        internal virtual double ClampParameter(double parameter, XYZ point)
        {
            if (!IsBound || IsInside(parameter))
            {
                return parameter;
            }
            var d0 = PointAt(StartParameter).DistanceTo(point);
            var d1 = PointAt(EndParameter).DistanceTo(point);
            return d0 <= d1 ? StartParameter : EndParameter;
        }

        internal bool ContainsPoint(XYZ point, double tolerance)
        {
            var parameter = ClosestParameter(point);
            if (!IsInside(parameter) && IsBound)
            {
                return GetEndPoint(0).DistanceTo(point) < tolerance || GetEndPoint(1).DistanceTo(point) < tolerance;
            }
            return PointAt(parameter).DistanceTo(point) < tolerance;
        }

        protected void CheckBound()
        {
            if (!IsBound)
            {
                throw new Exceptions.InvalidOperationException("The curve is unbound.");
            }
        }

        internal static IEnumerable<XYZ> Distinct(IEnumerable<XYZ> points)
        {
            var result = new List<XYZ>();
            foreach (var p in points)
            {
                if (!result.Any(r => r.IsAlmostEqualTo(p, 1e-7)))
                {
                    result.Add(p);
                }
            }
            return result;
        }
    }
}
