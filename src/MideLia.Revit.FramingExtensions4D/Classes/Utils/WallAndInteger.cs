using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions.BID.WallJoins.Enums;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// A wall meeting another wall at a T, with the end (0 or 1) that meets it and how the two are
    /// joined. A cross join is two such walls meeting the wall at the same place from both sides.
    /// </summary>
    public class WallAndInteger
    {
        public Wall _wall;

        /// <summary>
        /// The end of the wall that meets the other wall.
        /// </summary>
        public int _wall0End;

        public WallConnectionType _connectionType;

        public WallAndInteger(Wall wall, int end, WallConnectionType connectionType)
        {
            _wall = wall;
            _wall0End = end;
            _connectionType = connectionType;
        }

        public Wall Wall => _wall;

        public int End => _wall0End;

        /// <summary>
        /// The two walls of a cross join (empty for a plain T).
        /// </summary>
        public List<CrossJoinPart> CrossJoins { get; } = new List<CrossJoinPart>();

        public bool IsCrossJoin => CrossJoins.Count > 1;

        /// <summary>
        /// The location line of the cross join's main wall (the first of the two), with the other
        /// wall; null when this is not a cross join.
        /// </summary>
        public Curve GetCrossJoinMainCoreLine(out Wall joinedWall)
        {
            joinedWall = null;
            if (!IsCrossJoin)
            {
                return null;
            }
            joinedWall = CrossJoins[1].Info.Wall;
            return (CrossJoins[0].Info.Wall.Location as LocationCurve)?.Curve;
        }

        /// <summary>
        /// One wall of a cross join.
        /// </summary>
        public class CrossJoinPart
        {
            public CrossJoinPart(WallAndInteger info)
            {
                Info = info;
            }

            public WallAndInteger Info { get; }
        }
    }
}
