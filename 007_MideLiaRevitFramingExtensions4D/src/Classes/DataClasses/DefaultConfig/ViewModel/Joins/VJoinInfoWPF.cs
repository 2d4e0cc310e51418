using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Walls;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The editor of a V (angled) join end: offsets are also given along the bisecting line.
    /// The rows edit the connection settings of the join: those of one frame end
    /// (EndFrameSegment.ConnectionConfig) or, for a type configuration, the default ones of the
    /// wall frame for this join type. UpdateFromRuleParameters writes the rows back into the
    /// same settings object.
    /// </summary>
    public class VJoinInfoWPF : RotatableConnectionBaseVM
    {
        private readonly WallJoinType _joinType;
        private RotatableConnectionBase _config;

        public VJoinInfoWPF(WallJoinType joinType, TypesFilter typesFilter, bool enableAdvancedForWood)
            : base(typesFilter, enableAdvancedForWood)
        {
            _joinType = joinType;
            GroupName = "V" + joinType;
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionVConnection");
        }

        /// <summary>
        /// Which setting groups a V join end shows.
        /// </summary>
        private static JoinTypeInfo GetJoinTypeInfo()
        {
            return new JoinTypeInfo(true, true, true, true, true, true);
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
            var config = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(defaultsFrameInfo.DefaultWallFrame, _joinType);
            Build(doc, beamCache, ct, config, FrameEndType._0Y0X0Z, false);
        }

        private void Build(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, RotatableConnectionBase config,
            FrameEndType endType, bool isInstanceConfiguration)
        {
            _config = config;
            Init(doc, beamCache, ct, config, GLOBAL_STATE.GetCurrentStructuralMaterialType(), _joinType, isInstanceConfiguration);
            var jti = GetJoinTypeInfo();
            CreateFrameEndOffsetRuleParameters(true);
            CreateSideStudOffsetRuleParameters(jti, endType);
            SetSideStudOffsetRuleParametersVisibility(jti, endType);
            CreateLinkToWallRuleParameters(true);
            CreateBlockRuleParameters(jti, false);
            SetBlockingRuleParametersVisibility(jti);
            if (config.CustomConnection != null)
            {
                CreateCustomJoinRuleParameters();
            }
        }

        /// <summary>
        /// Writes the rows back to the end's connection settings.
        /// </summary>
        public void UpdateFromRuleParameters(EndFrameSegment endSegment, Document doc)
        {
            WriteBack(doc);
            endSegment.ConnectionConfig = _config;
        }

        /// <summary>
        /// Writes the rows back to the default settings of the wall frame for this join type.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            WriteBack(doc);
            var target = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(defaultWallFrameInfo, _joinType);
            if (target == null || ReferenceEquals(target, _config))
            {
                return;
            }
            // The rows were built from one frame end's settings: the defaults take their values.
            foreach (var property in typeof(RotatableConnectionBase).GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(target, property.GetValue(_config));
                }
            }
        }

        private void WriteBack(Document doc)
        {
            this.doc = doc;
            UpdateFrameEndOffsetRuleParameters();
            UpdateSideStudOffsetRuleParameters();
            UpdateBlockRuleParameters();
            UpdateLinkToWallRuleParameters();
        }
    }
}
