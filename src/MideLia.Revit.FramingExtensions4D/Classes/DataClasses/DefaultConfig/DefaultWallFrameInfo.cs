using System.Collections.Generic;
using System.Linq;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The frame-wide part of a framing configuration: how frame ends are framed at each kind of
    /// wall join (L, internal L, T, the V and the F kinds), the tool settings and the type filter.
    /// </summary>
    public class DefaultWallFrameInfo
    {
        private static readonly WallJoinType[] VJoinTypes = { WallJoinType.V, WallJoinType.VFE, WallJoinType.VFI, WallJoinType.VI };

        private static readonly WallJoinType[] FJoinTypes =
        {
            WallJoinType.F, WallJoinType.FTS, WallJoinType.FLI, WallJoinType.FLE, WallJoinType.FE, WallJoinType.FS, WallJoinType.FTI
        };

        public RotatableConnectionBase LConnectionConfig { get; set; } = new RotatableConnectionBase();

        public RotatableConnectionBase LConnectionConfigInternal { get; set; } = new RotatableConnectionBase();

        public RotatableConnectionBase TConnectionConfig { get; set; } = new RotatableConnectionBase();

        /// <summary>
        /// The kind of T join framed where another wall meets this frame.
        /// </summary>
        public TJoinType TJoinType { get; set; }

        public FrameEndType LJoinType { get; set; }

        public FrameEndType LIJoinType { get; set; }

        /// <summary>
        /// One entry a V kind of join.
        /// </summary>
        public List<JoinTypeConnectionConfig> VConnectionConfigs { get; set; } = new List<JoinTypeConnectionConfig>();

        /// <summary>
        /// One entry an F kind of join.
        /// </summary>
        public List<JoinTypeConnectionConfig> FConnectionConfigs { get; set; } = new List<JoinTypeConnectionConfig>();

        public ToolsSettings ToolsSettings { get; set; } = new ToolsSettings();

        public TypesFilter Filter { get; set; }

        /// <summary>
        /// A configuration with an entry for every join kind and default settings.
        /// </summary>
        public static DefaultWallFrameInfo GetDefaultFramingConfig()
        {
            var result = new DefaultWallFrameInfo();
            result.VConnectionConfigs = VJoinTypes.Select(x => new JoinTypeConnectionConfig { JoinType = x }).ToList();
            result.FConnectionConfigs = FJoinTypes.Select(x => new JoinTypeConnectionConfig { JoinType = x }).ToList();
            return result;
        }

        public RotatableConnectionBase GetVConnectionConfig(WallJoinType joinType)
        {
            return GetOrAdd(VConnectionConfigs, joinType).ConnectionConfig;
        }

        public RotatableConnectionBase GetFConnectionConfig(WallJoinType joinType)
        {
            return GetOrAdd(FConnectionConfigs, joinType).ConnectionConfig;
        }

        /// <summary>
        /// The kind of frame end configured for the join kind.
        /// </summary>
        public FrameEndType GetFrameEndType(WallJoinType joinType)
        {
            if (joinType == WallJoinType.L)
            {
                return LJoinType;
            }
            if (joinType == WallJoinType.LI)
            {
                return LIJoinType;
            }
            JoinTypeConnectionConfig entry = VConnectionConfigs?.FirstOrDefault(x => x.JoinType == joinType)
                                             ?? FConnectionConfigs?.FirstOrDefault(x => x.JoinType == joinType);
            return entry != null ? entry.FrameEndType : default(FrameEndType);
        }

        /// <summary>
        /// The connection settings of every join kind: L, internal L, T, then the V and F kinds.
        /// </summary>
        public List<RotatableConnectionBase> GetAllFrameEndJoinsConnectionConfigs()
        {
            var result = new List<RotatableConnectionBase> { LConnectionConfig, LConnectionConfigInternal, TConnectionConfig };
            if (VConnectionConfigs != null)
            {
                result.AddRange(VConnectionConfigs.Select(x => x.ConnectionConfig));
            }
            if (FConnectionConfigs != null)
            {
                result.AddRange(FConnectionConfigs.Select(x => x.ConnectionConfig));
            }
            return result.Where(x => x != null).ToList();
        }

        private static JoinTypeConnectionConfig GetOrAdd(List<JoinTypeConnectionConfig> entries, WallJoinType joinType)
        {
            JoinTypeConnectionConfig entry = entries.FirstOrDefault(x => x.JoinType == joinType);
            if (entry == null)
            {
                entry = new JoinTypeConnectionConfig { JoinType = joinType };
                entries.Add(entry);
            }
            return entry;
        }
    }
}
