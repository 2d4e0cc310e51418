using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// How the end of a frame is framed where it meets another frame (L, T, V or F join): the
    /// offset of the frame end from the host end, the offset of the side stud (first and second,
    /// straight or along the bisecting line, and whether they follow the join angle), the blocks
    /// between the studs, linking to the other wall or building in place, the split of the plates
    /// at the end and, for a custom join, the custom connection. Lengths are in feet.
    /// </summary>
    public class RotatableConnectionBase
    {
        public RotatableConnectionBase()
        {
        }

        /// <summary>
        /// A copy of the settings, with its own split, misc and custom parts, so it can be changed
        /// without changing the source (e.g. the defaults of a configuration).
        /// </summary>
        public RotatableConnectionBase(RotatableConnectionBase source) : this()
        {
            if (source == null)
            {
                return;
            }
            FrameHostEndOffset = source.FrameHostEndOffset;
            FrameHostEndOffsetSecond = source.FrameHostEndOffsetSecond;
            AddCoreThicknessToFrameHostEndOffset = source.AddCoreThicknessToFrameHostEndOffset;
            RecalculateEndOffsetByConnectionAngle = source.RecalculateEndOffsetByConnectionAngle;
            RecalculateEndOffsetByBisectionAngle = source.RecalculateEndOffsetByBisectionAngle;
            RecalculateFrameEndOffsetByMainFrame = source.RecalculateFrameEndOffsetByMainFrame;
            SideStudOffset = source.SideStudOffset;
            SideStudOffsetBisecting = source.SideStudOffsetBisecting;
            SideStudOffsetSecond = source.SideStudOffsetSecond;
            SideStudOffsetSecondBisecting = source.SideStudOffsetSecondBisecting;
            RecalculateSideStudOffsetByConnectionAngle = source.RecalculateSideStudOffsetByConnectionAngle;
            RecalculateSideStudOffsetSecondByConnectionAngle = source.RecalculateSideStudOffsetSecondByConnectionAngle;
            RecalculateeSideStudEndOffsetByBisectionAngle = source.RecalculateeSideStudEndOffsetByBisectionAngle;
            RecalculateeSideStudEndOffsetSecondByBisectionAngle = source.RecalculateeSideStudEndOffsetSecondByBisectionAngle;
            BlockLength = source.BlockLength;
            BlockMaxSpacing = source.BlockMaxSpacing;
            BlockBottomOffset = source.BlockBottomOffset;
            LinkToWall = source.LinkToWall;
            BuildInPlace = source.BuildInPlace;
            NumberOfElementsInLinkOrBuild = source.NumberOfElementsInLinkOrBuild;
            FrameJoinSpitInfo = source.FrameJoinSpitInfo?.Clone() ?? new FrameJoinSplitData();
            MiscFrameEndSettings = source.MiscFrameEndSettings?.Clone() ?? new MiscFrameEndSettings();
            CustomConnection = source.CustomConnection?.CloneXML();
        }

        /// <summary>
        /// Offset of the frame end from the host end at the join (negative: frame ends short).
        /// </summary>
        public double FrameHostEndOffset { get; set; }

        public double FrameHostEndOffsetSecond { get; set; }

        /// <summary>
        /// The thickness of the core of the other wall is added to the end offset.
        /// </summary>
        public bool AddCoreThicknessToFrameHostEndOffset { get; set; }

        public bool RecalculateEndOffsetByConnectionAngle { get; set; }

        public bool RecalculateEndOffsetByBisectionAngle { get; set; }

        /// <summary>
        /// The end offset is measured from the main frame's end stud.
        /// </summary>
        public bool RecalculateFrameEndOffsetByMainFrame { get; set; }

        /// <summary>
        /// Distance of the side stud from the end stud.
        /// </summary>
        public double SideStudOffset { get; set; }

        /// <summary>
        /// The same, measured along the bisecting line of a V join.
        /// </summary>
        public double SideStudOffsetBisecting { get; set; }

        public double SideStudOffsetSecond { get; set; }

        public double SideStudOffsetSecondBisecting { get; set; }

        public bool RecalculateSideStudOffsetByConnectionAngle { get; set; }

        public bool RecalculateSideStudOffsetSecondByConnectionAngle { get; set; }

        public bool RecalculateeSideStudEndOffsetByBisectionAngle { get; set; }

        public bool RecalculateeSideStudEndOffsetSecondByBisectionAngle { get; set; }

        /// <summary>
        /// Length of the blocks between the end studs.
        /// </summary>
        public double BlockLength { get; set; }

        /// <summary>
        /// Largest spacing of the blocks up the height.
        /// </summary>
        public double BlockMaxSpacing { get; set; }

        /// <summary>
        /// The lowest block stands off the bottom plate instead of on it.
        /// </summary>
        public bool BlockBottomOffset { get; set; }

        /// <summary>
        /// The end studs are linked to the other wall's frame.
        /// </summary>
        public bool LinkToWall { get; set; }

        /// <summary>
        /// The end studs are built in place rather than with the panel.
        /// </summary>
        public bool BuildInPlace { get; set; }

        /// <summary>
        /// How many of the end elements are linked or built in place.
        /// </summary>
        public int NumberOfElementsInLinkOrBuild { get; set; }

        /// <summary>
        /// The split of the plates at this end.
        /// </summary>
        public FrameJoinSplitData FrameJoinSpitInfo { get; set; } = new FrameJoinSplitData();

        public MiscFrameEndSettings MiscFrameEndSettings { get; set; } = new MiscFrameEndSettings();

        /// <summary>
        /// The user-defined connection of a custom join (null for the other joins).
        /// </summary>
        public CustomConnectionBase CustomConnection { get; set; }

        /// <summary>
        /// The side stud offset to use: the bisecting one where it is measured along the
        /// bisecting line, else the straight one; the second offset when second is set.
        /// </summary>
        public double GetSideStudOffset(bool second, bool bisecting)
        {
            if (second)
            {
                return bisecting ? SideStudOffsetSecondBisecting : SideStudOffsetSecond;
            }
            return bisecting ? SideStudOffsetBisecting : SideStudOffset;
        }
    }
}
