using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.BID.WallJoins.Enums;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// How walls meet: which walls end on a wall's side (T joins, and cross joins where two of
    /// them meet it at one place from both sides), and which walls lie near a wall.
    /// </summary>
    public static class WallConnectionUtilities
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// The walls that end on the wall's location line away from its ends (within half the
        /// wall's width plus half theirs), each with the end that meets it. Walls meeting it at
        /// the same place from both sides are one cross join.
        /// </summary>
        public static List<WallAndInteger> GetTTypeConnectionsFromWall(Document doc, Wall wall)
        {
            var result = new List<WallAndInteger>();
            Line line = (wall?.Location as LocationCurve)?.Curve as Line;
            if (line == null)
            {
                return result;
            }
            XYZ start = line.GetEndPoint(0);
            XYZ direction = (line.GetEndPoint(1) - start).Normalize();
            double length = line.Length;

            var found = new List<Tuple<WallAndInteger, double, double>>();
            foreach (Wall other in new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Wall>())
            {
                if (other.Id == wall.Id || !((other.Location as LocationCurve)?.Curve is Curve otherCurve))
                {
                    continue;
                }
                double reach = (wall.Width + other.Width) / 2 + Tolerance;
                for (int end = 0; end < 2; end++)
                {
                    XYZ point = otherCurve.GetEndPoint(end);
                    XYZ fromStart = point - start;
                    double along = fromStart.DotProduct(direction);
                    XYZ across = fromStart - direction.Multiply(along);
                    double acrossLength = new XYZ(across.X, across.Y, 0).GetLength();
                    if (along <= other.Width / 2 + Tolerance || along >= length - other.Width / 2 - Tolerance || acrossLength > reach)
                    {
                        continue;
                    }
                    // The side of the wall the other wall comes from (the sign of its direction
                    // away from the meeting end, across this wall).
                    XYZ away = otherCurve.GetEndPoint(1 - end) - point;
                    double side = Math.Sign(direction.CrossProduct(away).Z);
                    var connection = new WallAndInteger(other, end, WallConnectionType.Joined);
                    found.Add(new Tuple<WallAndInteger, double, double>(connection, along, side));
                    break;
                }
            }

            var used = new HashSet<int>();
            for (int i = 0; i < found.Count; i++)
            {
                if (used.Contains(i))
                {
                    continue;
                }
                int partner = -1;
                for (int j = i + 1; j < found.Count; j++)
                {
                    if (!used.Contains(j) && Math.Abs(found[i].Item2 - found[j].Item2) < (found[i].Item1.Wall.Width + found[j].Item1.Wall.Width) / 4
                        && found[i].Item3 * found[j].Item3 < 0)
                    {
                        partner = j;
                        break;
                    }
                }
                WallAndInteger connection = found[i].Item1;
                if (partner >= 0)
                {
                    used.Add(partner);
                    connection.CrossJoins.Add(new WallAndInteger.CrossJoinPart(found[i].Item1));
                    connection.CrossJoins.Add(new WallAndInteger.CrossJoinPart(found[partner].Item1));
                }
                result.Add(connection);
            }
            return result;
        }

        /// <summary>
        /// How far from a wall other walls count as near it: its width.
        /// </summary>
        public static double GetAllowedOffset(Wall wall)
        {
            return wall?.Width ?? 0;
        }

        /// <summary>
        /// The walls whose boxes meet the wall's box grown by the offset.
        /// </summary>
        public static List<Element> GetNearWallsByBbox(Document doc, Wall wall, double allowedOffset)
        {
            BoundingBoxXYZ box = wall?.get_BoundingBox(null);
            if (box == null)
            {
                return new List<Element>();
            }
            XYZ grow = new XYZ(allowedOffset, allowedOffset, allowedOffset);
            XYZ min = box.Min - grow;
            XYZ max = box.Max + grow;
            return new FilteredElementCollector(doc).OfClass(typeof(Wall)).Cast<Element>()
                .Where(x => x.Id != wall.Id)
                .Where(x =>
                {
                    BoundingBoxXYZ other = x.get_BoundingBox(null);
                    return other != null && other.Min.X <= max.X && other.Max.X >= min.X && other.Min.Y <= max.Y
                           && other.Max.Y >= min.Y && other.Min.Z <= max.Z && other.Max.Z >= min.Z;
                })
                .ToList();
        }
        /// <summary>
        /// For two walls already checked against the join rules: whether they meet by their ends
        /// (an end of each within half their widths of the other's), which ends meet, and the
        /// other walls meeting each of those ends. With allowEndOnSide an end of the second wall
        /// lying on the first wall's line away from its ends counts too (wall0End is then the
        /// nearer end of the first wall).
        /// </summary>
        public static bool ConnectingByEndsCallOnlyPrechecked(Wall wall0, Wall wall1, out int wall0End, out int wall1End,
            out WallConnectionType joinType, out List<Wall> joinedWalls0, out List<Wall> joinedWalls1, bool allowEndOnSide)
        {
            wall0End = -1;
            wall1End = -1;
            joinType = WallConnectionType.NotJoined;
            joinedWalls0 = new List<Wall>();
            joinedWalls1 = new List<Wall>();
            Curve curve0 = (wall0?.Location as LocationCurve)?.Curve;
            Curve curve1 = (wall1?.Location as LocationCurve)?.Curve;
            if (curve0 == null || curve1 == null)
            {
                return false;
            }
            double reach = (wall0.Width + wall1.Width) / 2 + Tolerance;
            double best = double.MaxValue;
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < 2; j++)
                {
                    double distance = Flat(curve0.GetEndPoint(i)).DistanceTo(Flat(curve1.GetEndPoint(j)));
                    if (distance <= reach && distance < best)
                    {
                        best = distance;
                        wall0End = i;
                        wall1End = j;
                    }
                }
            }
            if (wall0End < 0 && allowEndOnSide)
            {
                for (int j = 0; j < 2 && wall0End < 0; j++)
                {
                    XYZ point = Flat(curve1.GetEndPoint(j));
                    Curve flat0 = Line.CreateBound(Flat(curve0.GetEndPoint(0)), Flat(curve0.GetEndPoint(1)));
                    if (flat0.Distance(point) <= reach)
                    {
                        wall1End = j;
                        wall0End = Flat(curve0.GetEndPoint(0)).DistanceTo(point) <= Flat(curve0.GetEndPoint(1)).DistanceTo(point) ? 0 : 1;
                    }
                }
            }
            if (wall0End < 0)
            {
                return false;
            }
            joinType = WallConnectionType.Joined;
            joinedWalls0 = GetWallsAtEnd(wall0, wall0End, wall1);
            joinedWalls1 = GetWallsAtEnd(wall1, wall1End, wall0);
            return true;
        }

        /// <summary>
        /// The walls (other than the one left out) with an end within half their widths of the
        /// wall's end.
        /// </summary>
        private static List<Wall> GetWallsAtEnd(Wall wall, int end, Wall leaveOut)
        {
            XYZ point = Flat(((LocationCurve)wall.Location).Curve.GetEndPoint(end));
            return GetNearWallsByBbox(wall.Document, wall, GetAllowedOffset(wall))
                .OfType<Wall>()
                .Where(x => x.Id != leaveOut.Id && (x.Location as LocationCurve)?.Curve != null)
                .Where(x =>
                {
                    Curve curve = ((LocationCurve)x.Location).Curve;
                    double reach = (wall.Width + x.Width) / 2 + Tolerance;
                    return Flat(curve.GetEndPoint(0)).DistanceTo(point) <= reach || Flat(curve.GetEndPoint(1)).DistanceTo(point) <= reach;
                })
                .ToList();
        }

        private static XYZ Flat(XYZ point)
        {
            return new XYZ(point.X, point.Y, 0);
        }
    }
}
