namespace MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// The families the wall join kinds belong to.
    /// </summary>
    public static class WallJoinTypeUtils
    {
        public static bool IsLJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.L || joinType == WallJoinType.LI;
        }

        public static bool IsTJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.T;
        }

        public static bool IsVJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.V || joinType == WallJoinType.VFE || joinType == WallJoinType.VFI || joinType == WallJoinType.VI;
        }

        /// <summary>
        /// The free ends: not joined, or joined only by the layers around the frame.
        /// </summary>
        public static bool IsFJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.F || joinType == WallJoinType.FTS || joinType == WallJoinType.FTI
                   || joinType == WallJoinType.FLI || joinType == WallJoinType.FLE || joinType == WallJoinType.FE
                   || joinType == WallJoinType.FS;
        }

        /// <summary>
        /// A free end butting against another wall as at a T join.
        /// </summary>
        public static bool IsTButt(this WallJoinType joinType)
        {
            return joinType == WallJoinType.FTS || joinType == WallJoinType.FTI;
        }

        /// <summary>
        /// A free end where the frame is split (plain or at a T butt).
        /// </summary>
        public static bool IsFSplittedJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.FS || joinType == WallJoinType.FTS;
        }

        /// <summary>
        /// A free end standing at an L corner (internal or external).
        /// </summary>
        public static bool IsFreeLJoin(this WallJoinType joinType)
        {
            return joinType == WallJoinType.FLI || joinType == WallJoinType.FLE;
        }

        /// <summary>
        /// Code of the join in frame module (FM) marks: the join kind's name, e.g. "T" or "FLE".
        /// </summary>
        public static string GetFmModule(this WallJoinType joinType)
        {
            return joinType.ToString();
        }
    }
}
