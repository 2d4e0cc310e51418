using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Walls;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The editor of a join end (F, L or V).
    /// The rows edit the connection settings of the join: those of one frame end
    /// (EndFrameSegment.ConnectionConfig) or, for a type configuration, the default ones of the
    /// wall frame for this join type. UpdateFromRuleParameters writes the rows back into the
    /// same settings object.
    /// </summary>
    public abstract class EndJoinInfoVMBase : JoinInfoVMBase
    {
        protected EndJoinInfoVMBase(WallJoinType joinType, JoinTypeInfo joinTypeInfo, TypesFilter typesFilter, bool enableAdvancedForWood)
            : base(joinType, joinTypeInfo, typesFilter, enableAdvancedForWood)
        {
        }

        /// <summary>
        /// Rows of one frame end: its own connection settings, captions after its end type.
        /// </summary>
        public void CreateRuleParameters(EndFrameSegment endSegment, Document doc, TotalFrame frame, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            if (endSegment.ConnectionConfig == null && frame?.DefaultFrameInfo?.DefaultWallFrame != null)
            {
                endSegment.InitConnectionConfig(frame.DefaultFrameInfo.DefaultWallFrame);
            }
            Build(doc, beamCache, ct, endSegment.ConnectionConfig, endSegment.EndType, true);
        }

        /// <summary>
        /// Rows of the type configuration: the wall frame's default settings for this join type.
        /// </summary>
        public void CreateRuleParameters(DefaultFrameInfo defaultsFrameInfo, Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            var config = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(defaultsFrameInfo.DefaultWallFrame, JoinType);
            Build(doc, beamCache, ct, config, FrameEndType._0Y0X0Z, false);
        }

        /// <summary>
        /// Writes the rows back to the end's connection settings.
        /// </summary>
        public void UpdateFromRuleParameters(EndFrameSegment endSegment, Document doc)
        {
            endSegment.ConnectionConfig = WriteBack(doc);
        }

        /// <summary>
        /// Writes the rows back to the default settings of the wall frame for this join type.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            WriteBack(doc);
            CopyInto(EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(defaultWallFrameInfo, JoinType));
        }
    }
}
