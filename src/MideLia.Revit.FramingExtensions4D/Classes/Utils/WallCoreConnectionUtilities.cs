using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.BID.WallJoins.Enums;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Finds how each end of a wall's core meets the walls around it (free, in line, L corner, V
    /// corner or butting against another wall as at a T) and where the core ends because of it.
    /// </summary>
    public static class WallCoreConnectionUtilities
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Angles (in radians) this close to 90 degrees make an L corner; other corners are V joins.
        /// </summary>
        private const double RightAngleTolerance = 1e-3;

        /// <summary>
        /// The core start and end of the wall with the join at each end. At an L or V corner the core
        /// runs to where the two location lines cross, at a T butt to the other wall's location line,
        /// and at a free or in-line end it stops at the wall's end; it is then moved out by offset.
        /// studWidth widens the distance within which another wall counts as joined. With
        /// validForLengthenAnalytical, each end also keeps how far the core runs past the wall's end
        /// (the lengthening of the plates' analytical lines).
        /// </summary>
        public static CoreConnectionInfo GetWallCoreStartEndPoint(Wall wall, HostObjectProfileInLayer profile, TotalFrame frame,
            double studWidth, double offset, bool validForLengthenAnalytical)
        {
            Curve curve = (wall?.Location as LocationCurve)?.Curve;
            if (curve == null)
            {
                return null;
            }

            double coreWidth = profile != null ? profile.GetCurrentLayerWidth() : wall.Width;
            var info = new CoreConnectionInfo
            {
                RealCoreStart = curve.GetEndPoint(0),
                RealCoreEnd = curve.GetEndPoint(1)
            };

            info.CoreStartInfo = AnalyzeEnd(wall.Document, wall, 0, coreWidth, studWidth, null, out XYZ coreStart);
            info.CoreEndInfo = AnalyzeEnd(wall.Document, wall, 1, coreWidth, studWidth, null, out XYZ coreEnd);

            info.CoreStart = MoveOut(wall, 0, coreStart, offset);
            info.CoreEnd = MoveOut(wall, 1, coreEnd, offset);

            if (validForLengthenAnalytical)
            {
                info.CoreStartInfo.LengthenAnalyticalLines = GetLengthening(wall, 0, info.RealCoreStart, info.CoreStart);
                info.CoreEndInfo.LengthenAnalyticalLines = GetLengthening(wall, 1, info.RealCoreEnd, info.CoreEnd);
            }

            return info;
        }

        /// <summary>
        /// Whether the two walls may be joined at all: both are straight, non-curtain walls, and
        /// their heights overlap by more than minHeightOverlap.
        /// </summary>
        public static bool IsConnectionValidAgainstRules(Wall wall, Wall other, int minHeightOverlap)
        {
            if (wall == null || other == null || wall.Id == other.Id)
            {
                return false;
            }

            if (wall.WallType?.Kind == WallKind.Curtain || other.WallType?.Kind == WallKind.Curtain)
            {
                return false;
            }

            if (!((wall.Location as LocationCurve)?.Curve is Line) || !((other.Location as LocationCurve)?.Curve is Line))
            {
                return false;
            }

            BoundingBoxXYZ b0 = wall.get_BoundingBox(null);
            BoundingBoxXYZ b1 = other.get_BoundingBox(null);
            if (b0 == null || b1 == null)
            {
                return true;
            }

            double overlap = System.Math.Min(b0.Max.Z, b1.Max.Z) - System.Math.Max(b0.Min.Z, b1.Min.Z);
            return overlap > minHeightOverlap - Tolerance;
        }

        /// <summary>
        /// Whether the wall's end wallEnd meets the other wall end to end in an L corner.
        /// </summary>
        public static bool IsLTypeJoin(Document doc, Wall wall, Wall other, int wallEnd, HostObjectProfileInLayer wallProfile)
        {
            double coreWidth = wallProfile != null ? wallProfile.GetCurrentLayerWidth() : wall.Width;
            WallJoinInfo info = AnalyzeEnd(doc, wall, wallEnd, coreWidth, 0d, other, out XYZ _);
            return info._wall1 != null && info._wallJoinType.IsLJoin();
        }

        /// <summary>
        /// The join at one end of the wall: the first valid wall near the end (or only onlyWith, when
        /// given) whose location line passes within half of both widths plus studWidth of the end.
        /// corePoint is where the core ends because of the join.
        /// </summary>
        private static WallJoinInfo AnalyzeEnd(Document doc, Wall wall, int end, double coreWidth, double studWidth, Wall onlyWith,
            out XYZ corePoint)
        {
            var info = new WallJoinInfo(wall, end);
            Curve curve = ((LocationCurve)wall.Location).Curve;
            XYZ endPoint = curve.GetEndPoint(end);
            corePoint = endPoint;

            var candidates = onlyWith != null
                ? new[] { (Element)onlyWith }.ToList()
                : WallConnectionUtilities.GetNearWallsByBbox(doc, wall, WallConnectionUtilities.GetAllowedOffset(wall));

            foreach (Wall other in candidates.OfType<Wall>())
            {
                if (!IsConnectionValidAgainstRules(wall, other, 0))
                {
                    continue;
                }

                Curve otherCurve = ((LocationCurve)other.Location).Curve;
                double reach = coreWidth / 2 + other.Width / 2 + studWidth;
                XYZ onOther = ProjectOnBoundLine(otherCurve, endPoint);
                if (Distance2D(onOther, endPoint) > reach + Tolerance)
                {
                    continue;
                }

                info._wall1 = other;
                info._connectionType = WallConnectionType.Joined;

                int otherEnd = Distance2D(otherCurve.GetEndPoint(0), endPoint) <= reach + Tolerance ? 0
                    : Distance2D(otherCurve.GetEndPoint(1), endPoint) <= reach + Tolerance ? 1 : -1;
                info._wall1End = otherEnd;

                if (otherEnd >= 0 && WallJoinInfo.IsZeroOr180DegreeConnection(wall, other, end, otherEnd))
                {
                    // In line: the walls continue each other, the core stops at the end.
                    info._wallJoinType = WallJoinType.FS;
                    info._wall0JoinType = WallJoinType.FS;
                    return info;
                }

                XYZ crossing = IntersectUnbound2D(curve, otherCurve, endPoint.Z);
                if (otherEnd < 0)
                {
                    // The end butts against the other wall's side, as at a T.
                    info._wallJoinType = WallJoinType.FTS;
                    info._wall0JoinType = WallJoinType.FTS;
                    corePoint = crossing ?? new XYZ(onOther.X, onOther.Y, endPoint.Z);
                    return info;
                }

                double angle = info.GetAngle();
                bool rightAngle = System.Math.Abs(angle - System.Math.PI / 2) < RightAngleTolerance;
                if (rightAngle)
                {
                    info._wallJoinType = WallJoinType.L;
                    // Wall 0 runs past wall 1's core line: it holds the external side of the corner.
                    XYZ outward = WallJoinInfo.GetDirectionAtEnd(wall, end);
                    bool runsPast = crossing != null && outward != null
                                    && (endPoint - crossing).DotProduct(outward) > Tolerance;
                    info._wall0JoinType = runsPast ? WallJoinType.L : WallJoinType.LI;
                }
                else
                {
                    info._wallJoinType = WallJoinType.V;
                    info._wall0JoinType = WallJoinType.V;
                    info.VJoinData = new VJoinEndInfo { IsVJoin = true, IsMittered = true, Angle = angle };
                }

                corePoint = crossing ?? endPoint;
                return info;
            }

            info._wallJoinType = WallJoinType.F;
            info._wall0JoinType = WallJoinType.F;
            return info;
        }

        private static XYZ MoveOut(Wall wall, int end, XYZ point, double offset)
        {
            XYZ outward = WallJoinInfo.GetDirectionAtEnd(wall, end);
            return outward == null || System.Math.Abs(offset) < Tolerance ? point : point + outward * offset;
        }

        /// <summary>
        /// How far the core point lies beyond the wall's real end, outwards (negative when inside).
        /// </summary>
        private static double GetLengthening(Wall wall, int end, XYZ realEnd, XYZ corePoint)
        {
            XYZ outward = WallJoinInfo.GetDirectionAtEnd(wall, end);
            return outward == null ? 0d : (corePoint - realEnd).DotProduct(outward);
        }

        private static double Distance2D(XYZ a, XYZ b)
        {
            return System.Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
        }

        /// <summary>
        /// The point of the bounded line closest to the point, in plan.
        /// </summary>
        private static XYZ ProjectOnBoundLine(Curve line, XYZ point)
        {
            XYZ a = line.GetEndPoint(0);
            XYZ b = line.GetEndPoint(1);
            var ab = new XYZ(b.X - a.X, b.Y - a.Y, 0);
            double len2 = ab.DotProduct(ab);
            if (len2 < Tolerance)
            {
                return a;
            }

            double t = new XYZ(point.X - a.X, point.Y - a.Y, 0).DotProduct(ab) / len2;
            t = System.Math.Max(0, System.Math.Min(1, t));
            return new XYZ(a.X + ab.X * t, a.Y + ab.Y * t, a.Z);
        }

        /// <summary>
        /// Where the two location lines, made endless, cross in plan, at height z; null when parallel.
        /// </summary>
        private static XYZ IntersectUnbound2D(Curve first, Curve second, double z)
        {
            XYZ p = first.GetEndPoint(0);
            XYZ r = first.GetEndPoint(1) - p;
            XYZ q = second.GetEndPoint(0);
            XYZ s = second.GetEndPoint(1) - q;
            double denominator = r.X * s.Y - r.Y * s.X;
            if (System.Math.Abs(denominator) < Tolerance)
            {
                return null;
            }

            double t = ((q.X - p.X) * s.Y - (q.Y - p.Y) * s.X) / denominator;
            return new XYZ(p.X + r.X * t, p.Y + r.Y * t, z);
        }
    }
}
