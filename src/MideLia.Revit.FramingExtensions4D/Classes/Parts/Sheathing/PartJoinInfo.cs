namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Sheathing
{
    /// <summary>
    /// Where a sheathing part lies at a wall join, which picks its settings from a sheathing
    /// configuration: the inner or outer sheathing side, the first or second layer of that side,
    /// whether the join is an inner corner, and whether the part's wall is the one butting
    /// against the other wall.
    /// </summary>
    public class PartJoinInfo
    {
        public PartJoinInfo()
        {
        }

        public PartJoinInfo(bool isInnerSheathing, bool isFirst, bool isInnerCorner = false, bool isButtConnected = false)
        {
            IsInnerSheathing = isInnerSheathing;
            IsFirst = isFirst;
            IsInnerCorner = isInnerCorner;
            IsButtConnected = isButtConnected;
        }

        public bool IsInnerSheathing { get; set; }

        /// <summary>
        /// True for the first layer of the side, false for the second.
        /// </summary>
        public bool IsFirst { get; set; } = true;

        public bool IsInnerCorner { get; set; }

        public bool IsButtConnected { get; set; }
    }
}
