using Autodesk.Revit.DB;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// The custom join editor of the bottom trimmer between two joined windows: a custom join
    /// view model built in the joined-bottom-trimmer (window to window) mode, whose
    /// UpdateCustomJoinParameters writes the edited items back to the custom connection.
    /// </summary>
    public class JoinedBottomTrimmerCustomVm : CustomJoinVmBase
    {
        public JoinedBottomTrimmerCustomVm(CustomConnectionBase customConnection, bool extendEndsEnabled, bool isInstanceConfiguration,
            TypesFilter typesFilter, Document doc)
            : base(customConnection, extendEndsEnabled, StudType.BottomTrimmerStud, isInstanceConfiguration, typesFilter, doc, false,
                FrameOpeningType.StandardOpening, WallJoinType.F, true)
        {
            GroupName = "JoinedBottomTrimmerCustom";
            TAG = "CustomDisplayName";
            DisplayName = "Custom " + FramingLocalizationUtils.GetString("globalCaptionBottomCriples");
        }
    }
}
