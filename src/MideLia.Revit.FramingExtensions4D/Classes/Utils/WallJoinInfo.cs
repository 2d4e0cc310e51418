using System;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.BID.WallJoins.Enums;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// How one core end of a wall (wall 0, at end _wall0End) meets another wall (wall 1): the kind of
    /// join, how the two are connected, the V join data of the end and how far the analytical line of
    /// the plates is lengthened there. A free end has no wall 1.
    /// </summary>
    public class WallJoinInfo
    {
        /// <summary>
        /// Angles (in radians) below this count as walls running in line.
        /// </summary>
        private const double AngleTolerance = 1e-3;

        public Wall _wall0;

        public int _wall0End;

        public Wall _wall1;

        public int _wall1End = -1;

        /// <summary>
        /// The kind of the join at this end.
        /// </summary>
        public WallJoinType _wallJoinType = WallJoinType.F;

        /// <summary>
        /// The kind of the join as wall 0 takes part in it (an L corner seen from wall 0 is an
        /// external L when wall 0 runs past wall 1's core line, an internal one otherwise).
        /// </summary>
        public WallJoinType _wall0JoinType = WallJoinType.F;

        public WallConnectionType _connectionType = WallConnectionType.NotJoined;

        public VJoinEndInfo VJoinData { get; set; } = new VJoinEndInfo();

        /// <summary>
        /// How far the analytical line of the plates is lengthened at this end.
        /// </summary>
        public double LengthenAnalyticalLines { get; set; }

        public WallJoinInfo(Wall wall0, int wall0End)
        {
            _wall0 = wall0;
            _wall0End = wall0End;
        }

        public bool IsJoined => _wall1 != null && _connectionType != WallConnectionType.NotJoined;

        /// <summary>
        /// True when the end is not joined, or the joined wall runs in line with wall 0 (0 or 180
        /// degrees between them): there is no corner to extend the plates into.
        /// </summary>
        public static bool IsZeroOr180DegreeConnection(WallJoinInfo info)
        {
            if (info == null || !info.IsJoined)
            {
                return true;
            }

            return IsZeroOr180DegreeConnection(info._wall0, info._wall1, info._wall0End, info._wall1End);
        }

        /// <summary>
        /// True when the two walls run in line at the given ends: their directions at those ends are
        /// parallel (0 or 180 degrees apart). Walls without a location line count as in line.
        /// </summary>
        public static bool IsZeroOr180DegreeConnection(Wall wall0, Wall wall1, int wall0End, int wall1End)
        {
            XYZ d0 = GetDirectionAtEnd(wall0, wall0End);
            XYZ d1 = GetDirectionAtEnd(wall1, wall1End < 0 ? 0 : wall1End);
            if (d0 == null || d1 == null)
            {
                return true;
            }

            double angle = d0.AngleTo(d1);
            return angle < AngleTolerance || System.Math.Abs(angle - System.Math.PI) < AngleTolerance;
        }

        /// <summary>
        /// The angle (0 to 180 degrees, in radians) between the two walls' directions at the join.
        /// </summary>
        public double GetAngle()
        {
            XYZ d0 = GetDirectionAtEnd(_wall0, _wall0End);
            XYZ d1 = _wall1 == null ? null : GetDirectionAtEnd(_wall1, _wall1End < 0 ? 0 : _wall1End);
            return d0 == null || d1 == null ? 0d : d0.AngleTo(d1);
        }

        /// <summary>
        /// The horizontal direction of the wall's location line at the end, pointing out of the wall.
        /// </summary>
        internal static XYZ GetDirectionAtEnd(Wall wall, int end)
        {
            Curve curve = (wall?.Location as LocationCurve)?.Curve;
            if (curve == null)
            {
                return null;
            }

            XYZ other = curve.GetEndPoint(end == 0 ? 1 : 0);
            XYZ at = curve.GetEndPoint(end == 0 ? 0 : 1);
            XYZ dir = new XYZ(at.X - other.X, at.Y - other.Y, 0);
            return dir.IsZeroLength() ? null : dir.Normalize();
        }
    }
}
