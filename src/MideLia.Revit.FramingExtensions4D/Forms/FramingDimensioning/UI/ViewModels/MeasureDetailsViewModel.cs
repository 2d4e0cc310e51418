using MideLia.Common.Model;
using MideLia.Repository.Repositories.Interfaces;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// One measure-details tab of the selected rule (one view type). The dimension groups are
    /// offered for the whole rule (CommonMeasureDetailsViewModel), so the group repository the
    /// rule editor hands in is not read here.
    /// </summary>
    public class MeasureDetailsViewModel : ViewModelBaseForDetails
    {
        public MeasureRuleWrapper Rule { get; private set; }

        public MeasureDetailsWrapper Details { get; private set; }

        public void ChangeMeasureDetails(MeasureRuleWrapper rule, MeasureDetailsWrapper details,
            IGetRepositoryWithCategory<DisplayModel> groupRepository)
        {
            Rule = rule;
            Details = details;
            RefreshAll();
        }
    }
}
