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
    public class TJoinInfoVM : JoinInfoVMBase
    {
        public TJoinInfoVM(TypesFilter typesFilter, bool enableAdvancedForWood)
            : base(WallJoinType.T, GetJoinTypeInfo(), typesFilter, enableAdvancedForWood)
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

        protected override void CreateLinkToWallRows()
        {
            CreateLinkToWallRuleParameters(false, true);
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
            Build(doc, beamCache, ct, tJoinInfo.ConnectionConfig, FrameEndType._0Y0X0Z, true);
        }

        /// <summary>
        /// Writes the rows back to the junction's connection settings.
        /// </summary>
        public void UpdateFromRuleParameters(TJoinInfo tJoinInfo, Document doc)
        {
            tJoinInfo.ConnectionConfig = WriteBack(doc);
        }

        /// <summary>
        /// Writes the rows back to the default T connection of the wall frame.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo, Document doc)
        {
            WriteBack(doc);
            CopyInto(defaultWallFrameInfo.TConnectionConfig);
        }
    }
}
