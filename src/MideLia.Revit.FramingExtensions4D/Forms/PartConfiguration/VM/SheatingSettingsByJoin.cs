using System;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Sheathing;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Picks the settings of one sheathing part from a configuration by where the part lies: its
    /// side (inner or outer sheathing) and layer (first or second), and at a join its join type.
    /// A null join info is read as the first layer of the outer sheathing. A null configuration
    /// gives null.
    /// </summary>
    public static class SheatingSettingsByJoin
    {
        public static SheathingLayout GetSheathingLayout(SheathingConfigurationVM configuration, PartJoinInfo partJoinInfo)
        {
            var side = configuration?.SheatingLayoutSettings;
            return side == null ? null : PickLayer(side.InnerSheathing, side.OuterSheathing, partJoinInfo, l => l.FirstLayer, l => l.SecondLayer);
        }

        public static SheathingOpeningOffset GetSheathingOpeningOffsetAdditional(SheathingConfigurationVM configuration, PartJoinInfo partJoinInfo)
        {
            var offsets = configuration?.AdditionalOpeningOffsets;
            return offsets == null ? null : PickLayer(offsets.InnerSheathing, offsets.OuterSheathing, partJoinInfo, l => l.FirstLayer, l => l.SecondLayer);
        }

        public static SheathingMarks GetSheathingMarks(SheathingConfigurationVM configuration, PartJoinInfo partJoinInfo)
        {
            var marks = configuration?.SheatingMarkSettings;
            return marks == null ? null : PickLayer(marks.InnerSheathing, marks.OuterSheathing, partJoinInfo, l => l.FirstLayer, l => l.SecondLayer);
        }

        /// <summary>
        /// The layer of the part's side: the inner or outer side's first or second layer.
        /// </summary>
        private static T PickLayer<TSide, T>(TSide inner, TSide outer, PartJoinInfo partJoinInfo,
            Func<TSide, T> firstLayer, Func<TSide, T> secondLayer)
        {
            partJoinInfo = partJoinInfo ?? new PartJoinInfo();
            var layers = partJoinInfo.IsInnerSheathing ? inner : outer;
            return partJoinInfo.IsFirst ? firstLayer(layers) : secondLayer(layers);
        }

        /// <summary>
        /// The end settings of a sheathing part at a join. L and V joins (LI, VI and VFI are inner
        /// corners, as is any join the info marks so) take the corner set of the part's corner kind
        /// and side; T joins the T settings. At both, the butting wall's part takes the butt
        /// settings. FS and FE ends take the start/end set of the side (L slots for the start, butt
        /// slots for the end); the other free ends take the free end set of the start or the end
        /// (L slots for the inner sheathing, butt slots for the outer).
        /// </summary>
        public static PartConnectionSettings GetPartEndConnectionSettings(SheathingConfigurationVM configuration,
            PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin)
        {
            if (configuration == null)
            {
                return null;
            }
            partJoinInfo = partJoinInfo ?? new PartJoinInfo();
            switch (joinType)
            {
                case WallJoinType.L:
                case WallJoinType.LI:
                    return GetCorner(configuration.LCornerSettings, partJoinInfo, joinType == WallJoinType.LI)
                        .GetSettings(partJoinInfo, partJoinInfo.IsButtConnected);
                case WallJoinType.V:
                case WallJoinType.VI:
                case WallJoinType.VFE:
                case WallJoinType.VFI:
                    return GetCorner(configuration.VCornerSettings, partJoinInfo,
                            joinType == WallJoinType.VI || joinType == WallJoinType.VFI)
                        .GetSettings(partJoinInfo, partJoinInfo.IsButtConnected);
                case WallJoinType.T:
                    return configuration.TConnectionSettings.GetSettings(partJoinInfo, partJoinInfo.IsButtConnected);
                case WallJoinType.FS:
                case WallJoinType.FE:
                    var startEnd = partJoinInfo.IsInnerSheathing
                        ? configuration.FreeEndSettings.StartEndConnectionInnerSheatingSettings
                        : configuration.FreeEndSettings.StartEndConnectionOuterSheatingSettings;
                    return startEnd.GetSettings(partJoinInfo, !isStartJoin);
                default:
                    var freeEnd = isStartJoin
                        ? configuration.FreeEndSettings.FreeEndConnectionSheatingSettings
                        : configuration.FreeEndSettings.FreeEndEndConnectionSheatingSettings;
                    return freeEnd.GetSettings(partJoinInfo, !partJoinInfo.IsInnerSheathing);
            }
        }

        /// <summary>
        /// The end settings of a single-layer part at a join, chosen as for sheathing but without
        /// sides or layers.
        /// </summary>
        public static PartConnectionSettings GetPartEndConnectionSettings(PartConfigurationVM configuration,
            PartJoinInfo partJoinInfo, WallJoinType joinType, bool isStartJoin)
        {
            if (configuration == null)
            {
                return null;
            }
            partJoinInfo = partJoinInfo ?? new PartJoinInfo();
            switch (joinType)
            {
                case WallJoinType.L:
                case WallJoinType.LI:
                    var l = joinType == WallJoinType.LI || partJoinInfo.IsInnerCorner
                        ? configuration.LCornerSettings.InnerCorner
                        : configuration.LCornerSettings.OuterCorner;
                    return l.GetSettings(partJoinInfo, partJoinInfo.IsButtConnected);
                case WallJoinType.V:
                case WallJoinType.VI:
                case WallJoinType.VFE:
                case WallJoinType.VFI:
                    var v = joinType == WallJoinType.VI || joinType == WallJoinType.VFI || partJoinInfo.IsInnerCorner
                        ? configuration.VCornerSettings.InnerCorner
                        : configuration.VCornerSettings.OuterCorner;
                    return v.GetSettings(partJoinInfo, partJoinInfo.IsButtConnected);
                case WallJoinType.T:
                    return configuration.TConnectionSettings.GetSettings(partJoinInfo, partJoinInfo.IsButtConnected);
                case WallJoinType.FS:
                case WallJoinType.FE:
                    return configuration.FreeEndSettings.StartEndConnectionSheatingSettings.GetSettings(partJoinInfo, !isStartJoin);
                default:
                    return isStartJoin
                        ? configuration.FreeEndSettings.FreeEndConnectionSheatingSettings
                        : configuration.FreeEndSettings.FreeEndEndConnectionSheatingSettings;
            }
        }

        private static CornerConnectionSettings GetCorner(CornerConnectionSet set, PartJoinInfo partJoinInfo, bool isInnerCornerJoin)
        {
            if (isInnerCornerJoin || partJoinInfo.IsInnerCorner)
            {
                return partJoinInfo.IsInnerSheathing ? set.InnerCornerInnerSheatingSettings : set.InnerCornerOuterSheatingSettings;
            }
            return partJoinInfo.IsInnerSheathing ? set.OuterCornerInnerSheatingSettings : set.OuterCornerOuterSheatingSettings;
        }
    }
}
