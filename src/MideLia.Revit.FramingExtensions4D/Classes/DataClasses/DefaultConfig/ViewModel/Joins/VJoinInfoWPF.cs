using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Walls;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The editor of a V (angled) join end: offsets are also given along the bisecting line.
    /// </summary>
    public class VJoinInfoWPF : EndJoinInfoVMBase
    {
        public VJoinInfoWPF(WallJoinType joinType, TypesFilter typesFilter, bool enableAdvancedForWood)
            : base(joinType, GetJoinTypeInfo(), typesFilter, enableAdvancedForWood)
        {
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

        protected override bool RecalculateByConnectionAngleIsVisible
        {
            get { return true; }
        }

        protected override void CreateLinkToWallRows()
        {
            CreateLinkToWallRuleParameters(true);
        }
    }
}
