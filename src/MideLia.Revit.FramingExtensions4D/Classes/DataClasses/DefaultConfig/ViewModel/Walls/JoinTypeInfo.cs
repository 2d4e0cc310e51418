namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Walls
{
    /// <summary>
    /// Which settings a kind of frame end uses at a join, so the settings grid shows only those:
    /// the side stud offset (and a second one), whether it is a V join (offsets along the
    /// bisecting line), and the blocks between the end studs (spacing, length, bottom offset).
    /// </summary>
    public class JoinTypeInfo
    {
        public JoinTypeInfo()
        {
        }

        public JoinTypeInfo(bool isVJoin, bool isDistance, bool isDistanceSecond, bool isBlocking, bool isBlockingLength,
            bool isBlockingOffset)
        {
            IsVJoin = isVJoin;
            IsDistance = isDistance;
            IsDistanceSecond = isDistanceSecond;
            IsBlocking = isBlocking;
            IsBlockingLength = isBlockingLength;
            IsBlockingOffset = isBlockingOffset;
        }

        public bool IsVJoin { get; set; }

        /// <summary>
        /// The end has a side stud whose offset is set.
        /// </summary>
        public bool IsDistance { get; set; }

        public bool IsDistanceSecond { get; set; }

        /// <summary>
        /// Blocks are placed between the end studs (their spacing is set).
        /// </summary>
        public bool IsBlocking { get; set; }

        public bool IsBlockingLength { get; set; }

        public bool IsBlockingOffset { get; set; }

        /// <summary>
        /// The end uses any block setting.
        /// </summary>
        public bool HasBlocks()
        {
            return IsBlocking || IsBlockingLength || IsBlockingOffset;
        }
    }
}
