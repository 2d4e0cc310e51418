using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Walls;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The editor of an L join end (outer or internal corner).
    /// </summary>
    public class LJoinInfoVM : EndJoinInfoVMBase
    {
        public LJoinInfoVM(WallJoinType joinType, TypesFilter typesFilter, bool enableAdvancedForWood)
            : base(joinType, GetJoinTypeInfo(), typesFilter, enableAdvancedForWood)
        {
            GroupName = "L" + joinType;
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionLConnection");
        }

        /// <summary>
        /// Which setting groups a L join end shows.
        /// </summary>
        private static JoinTypeInfo GetJoinTypeInfo()
        {
            return new JoinTypeInfo(false, true, false, true, true, true);
        }

        protected override bool IsLJoin
        {
            get { return true; }
        }
    }
}
