namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Sides of a join item position. At a stepped ridge, side 1 is the higher segment's side and
    /// side 2 the lower one's.
    /// </summary>
    public static class JoinItemPositionUtils
    {
        public static bool IsRidgeHigherSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.ExternalSide1 || position == JoinItemPossition.InternalSide1
                   || position == JoinItemPossition.CenterSide1;
        }

        public static bool IsRidgeLowerSide(this JoinItemPossition position)
        {
            return position == JoinItemPossition.ExternalSide2 || position == JoinItemPossition.InternalSide2
                   || position == JoinItemPossition.CenterSide2;
        }

        /// <summary>
        /// Positions on the second side of a join (the negative side of its axis).
        /// </summary>
        public static bool IsSide2(this JoinItemPossition position)
        {
            return IsRidgeLowerSide(position);
        }

        /// <summary>
        /// Items of the trimmer shared by two joined openings that stand on its left side (side 1,
        /// drawn first from left to right).
        /// </summary>
        public static bool IsJoinedBottomTrimmerLeftSide(this JoinItemPossition position)
        {
            return IsRidgeHigherSide(position);
        }

        /// <summary>
        /// Items of the trimmer shared by two joined openings that stand on its right side (side 2).
        /// </summary>
        public static bool IsJoinedBottomTrimmerRightSide(this JoinItemPossition position)
        {
            return IsSide2(position);
        }
    }
}
