using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Walls;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T
{
    /// <summary>
    /// The editor of a T join: the connection settings of one T junction (TJoinInfo.ConnectionConfig)
    /// or, for a type configuration, the default T connection of the wall frame.
    /// UpdateFromRuleParameters writes the rows back into the same settings object.
    /// </summary>
    public class TJoinInfoVM : RotatableConnectionBaseVM
    {
        private RotatableConnectionBase _config;

        public TJoinInfoVM(TypesFilter typesFilter, bool enableAdvancedForWood)
            : base(typesFilter, enableAdvancedForWood)
        {
            GroupName = WallJoinType.T.ToString();
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionTConnection");
        }

        /// <summary>
        /// Which setting groups a T join shows: the side studs on both sides of the joined wall
        /// and the blocks between them.
        /// </summary>
        private static JoinTypeInfo GetJoinTypeInfo()
        {
            return new JoinTypeInfo(false, true, true, true, true, true);
        }

        /// <summary>
        /// Rows of one T junction; a junction without settings takes a copy of the frame's
        /// default T connection.
        /// </summary>
        public void CreateRuleParameters(TJoinInfo tJoinInfo, Document doc, TotalFrame frame, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            if (tJoinInfo.ConnectionConfig == null && frame?.DefaultFrameInfo?.DefaultWallFrame != null)
            {
                tJoinInfo.ConnectionConfig = new RotatableConnectionBase(
                    EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(frame.DefaultFrameInfo.DefaultWallFrame, WallJoinType.T));
            }
            _config = tJoinInfo.ConnectionConfig;
            Init(doc, beamCache, ct, _config, GLOBAL_STATE.GetCurrentStructuralMaterialType(), WallJoinType.T, true);
            var jti = GetJoinTypeInfo();
            CreateFrameEndOffsetRuleParameters(false);
            CreateSideStudOffsetRuleParameters(jti, FrameEndType._0Y0X0Z);
            SetSideStudOffsetRuleParametersVisibility(jti, FrameEndType._0Y0X0Z);
            CreateLinkToWallRuleParameters(false, true);
            CreateBlockRuleParameters(jti, false);
            SetBlockingRuleParametersVisibility(jti);
            if (_config.CustomConnection != null)
            {
                CreateCustomJoinRuleParameters();
            }
        }

        /// <summary>
        /// Writes the rows back to the junction's connection settings.
        /// </summary>
        public void UpdateFromRuleParameters(TJoinInfo tJoinInfo, Document doc)
        {
            WriteBack(doc);
            tJoinInfo.ConnectionConfig = _config;
        }

        /// <summary>
        /// Writes the rows back to the default T connection of the wall frame.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            WriteBack(doc);
            var target = defaultWallFrameInfo.TConnectionConfig;
            if (target == null || ReferenceEquals(target, _config))
            {
                return;
            }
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
