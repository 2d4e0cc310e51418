using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Lengthens the top or bottom plates of two frames meeting at a V (mitred) corner, so each
    /// plate reaches the plane halving the angle between the walls with its outer edge.
    /// </summary>
    public class TopBottomVJoinExtender
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Each plate row of one frame that starts at the height of a plate row of the other frame
        /// (the rows are h and connectingH high) is lengthened by half its layer width times the
        /// cotangent of half the angle between the plates; the others stop at the corner.
        /// </summary>
        public void ExtendV(WallJoinInfo connectionInfo, List<Tuple<int, List<FamilyInstance>>> beamsCurrent, string endCurrent,
            string endConnecting, List<Tuple<int, List<FamilyInstance>>> beamsConnecting, double h, double connectingH,
            TotalFrame frame, TotalFrame connectingFrame)
        {
            double halfAngle = GetHalfAngle(beamsCurrent, beamsConnecting);
            double tan = Math.Tan(halfAngle);
            if (Math.Abs(tan) < Tolerance)
            {
                return;
            }
            double currentLengthen = frame.LayerInfo.GetCurrentLayerWidth() / 2 / tan;
            double connectingLengthen = connectingFrame.LayerInfo.GetCurrentLayerWidth() / 2 / tan;
            foreach (var row in beamsCurrent)
            {
                bool meets = beamsConnecting.Any(x => Math.Abs(x.Item1 * connectingH - row.Item1 * h) < Tolerance);
                row.Item2.ForEach(x => FramingParameterUtils.SetParameterValue(x, endCurrent, meets ? currentLengthen : 0.0));
            }
            foreach (var row in beamsConnecting)
            {
                bool meets = beamsCurrent.Any(x => Math.Abs(x.Item1 * h - row.Item1 * connectingH) < Tolerance);
                row.Item2.ForEach(x => FramingParameterUtils.SetParameterValue(x, endConnecting, meets ? connectingLengthen : 0.0));
            }
        }

        /// <summary>
        /// The cut angle of a V join whose plates are not mitred: one frame butts against the face
        /// of the other, so its end is cut along the other wall, at the whole angle between the
        /// walls (twice the half angle given), taken as the acute angle between the lines.
        /// </summary>
        public static double RecalculateJoinAngleT(double halfAngle)
        {
            double angle = Math.Abs(2 * halfAngle) % Math.PI;
            return angle > Math.PI / 2 ? Math.PI - angle : angle;
        }

        /// <summary>
        /// Half the angle between the walls: between the first plates of the first rows, each
        /// pointing away from the corner (the plates are oriented from their other end to the end
        /// nearest the other plate).
        /// </summary>
        private static double GetHalfAngle(List<Tuple<int, List<FamilyInstance>>> current, List<Tuple<int, List<FamilyInstance>>> connecting)
        {
            var a = current.SelectMany(x => x.Item2).FirstOrDefault()?.Location as LocationCurve;
            var b = connecting.SelectMany(x => x.Item2).FirstOrDefault()?.Location as LocationCurve;
            if (a == null || b == null)
            {
                return 0;
            }
            XYZ aAway = AwayFrom(a.Curve, b.Curve);
            XYZ bAway = AwayFrom(b.Curve, a.Curve);
            return aAway.AngleTo(bAway) / 2;
        }

        private static XYZ AwayFrom(Curve curve, Curve other)
        {
            XYZ start = curve.GetEndPoint(0);
            XYZ end = curve.GetEndPoint(1);
            XYZ otherMiddle = other.Evaluate(0.5, true);
            return start.DistanceTo(otherMiddle) < end.DistanceTo(otherMiddle) ? (end - start).Normalize() : (start - end).Normalize();
        }
    }
}
