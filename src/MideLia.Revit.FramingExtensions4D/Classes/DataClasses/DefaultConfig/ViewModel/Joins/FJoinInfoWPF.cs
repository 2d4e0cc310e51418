using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Walls;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The editor of a free (F) join end.
    /// </summary>
    public class FJoinInfoWPF : EndJoinInfoVMBase
    {
        public FJoinInfoWPF(WallJoinType joinType, TypesFilter typesFilter, bool enableAdvancedForWood)
            : base(joinType, GetJoinTypeInfo(), typesFilter, enableAdvancedForWood)
        {
            GroupName = "F" + joinType;
            DisplayName = Ac.Mui.Localization.GetString("globalCaptionFreeEnd");
        }

        /// <summary>
        /// Which setting groups a F join end shows.
        /// </summary>
        private static JoinTypeInfo GetJoinTypeInfo()
        {
            return new JoinTypeInfo(false, true, false, true, true, true);
        }
    }
}
