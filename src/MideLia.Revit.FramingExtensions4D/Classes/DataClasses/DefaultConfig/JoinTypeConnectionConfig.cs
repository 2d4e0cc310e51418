using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// How a frame end is framed at one kind of wall join: the kind of frame end and its
    /// connection settings.
    /// </summary>
    public class JoinTypeConnectionConfig
    {
        public WallJoinType JoinType { get; set; }

        public FrameEndType FrameEndType { get; set; }

        public RotatableConnectionBase ConnectionConfig { get; set; } = new RotatableConnectionBase();
    }
}
