using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Finds the curves of side cut-outs in a host profile: a cut-out at a side makes an upright
    /// curve in the outline other than the left and right sides, and the curves meeting such an
    /// upright curve belong to the cut-out. They keep their place when the top and bottom plate
    /// curves are moved.
    /// </summary>
    public class SideCutOutProfileProtectorFromTopBottomPlateChanges
    {
        private const double Tolerance = 1e-6;

        private readonly List<Curve> _protectedCurves = new List<Curve>();

        public SideCutOutProfileProtectorFromTopBottomPlateChanges(List<Curve> allCurves, Curve leftSide, Curve rightSide, XYZ bottomToTop)
        {
            List<Curve> cutOutUprights = allCurves
                .Where(x => x is Line && x != leftSide && x != rightSide
                            && !IsSame(x, leftSide) && !IsSame(x, rightSide)
                            && VectorUtils.IsCollinearVectors(x.GetEndPoint(1) - x.GetEndPoint(0), bottomToTop, Tolerance))
                .ToList();
            foreach (Curve upright in cutOutUprights)
            {
                _protectedCurves.AddRange(allCurves.Where(x => !cutOutUprights.Contains(x) && Touches(x, upright)));
            }
        }

        /// <summary>
        /// True when the curve (or one with the same ends) belongs to a side cut-out.
        /// </summary>
        public bool IsCurveProtectedSideCutOutCurve(Curve curve)
        {
            return curve != null && _protectedCurves.Any(x => IsSame(x, curve));
        }

        private static bool Touches(Curve first, Curve second)
        {
            return new[] { first.GetEndPoint(0), first.GetEndPoint(1) }
                .Any(p => p.IsAlmostEqualTo(second.GetEndPoint(0)) || p.IsAlmostEqualTo(second.GetEndPoint(1)));
        }

        private static bool IsSame(Curve first, Curve second)
        {
            if (first == null || second == null)
            {
                return false;
            }
            XYZ a0 = first.GetEndPoint(0), a1 = first.GetEndPoint(1), b0 = second.GetEndPoint(0), b1 = second.GetEndPoint(1);
            return (a0.IsAlmostEqualTo(b0) && a1.IsAlmostEqualTo(b1)) || (a0.IsAlmostEqualTo(b1) && a1.IsAlmostEqualTo(b0));
        }
    }
}
