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
    }
}
