using System.Collections.Generic;
using System.Linq;
using MideLia.Common.Model;
using MideLia.Repository.Repositories.Interfaces;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// One measure-details tab of the selected rule (one view type) and the dimension groups
    /// offered for it; ticking a group writes its id to the tab's grouping.
    /// </summary>
    public class MeasureDetailsViewModel : ViewModelBaseForDetails
    {
        public MeasureRuleWrapper Rule { get; private set; }

        public MeasureDetailsWrapper Details { get; private set; }

        public List<DisplayModel> AvailableGroups { get; private set; } = new List<DisplayModel>();

        public void ChangeMeasureDetails(MeasureRuleWrapper rule, MeasureDetailsWrapper details,
            IGetRepositoryWithCategory<DisplayModel> groupRepository)
        {
            Rule = rule;
            Details = details;
            AvailableGroups = groupRepository.Get(CommonMeasureDetailsViewModel.RuleCategoryKey(rule)).ToList();
            RefreshAll();
        }

        public bool IsGroupSelected(DisplayModel group)
        {
            return Details != null && Details.Model.Grouping.GroupIds.Contains(group.Id);
        }

        public void SetGroupSelected(DisplayModel group, bool selected)
        {
            if (Details == null)
            {
                return;
            }

            var ids = Details.Model.Grouping.GroupIds;
            if (selected && !ids.Contains(group.Id))
            {
                ids.Add(group.Id);
            }
            else if (!selected)
            {
                ids.Remove(group.Id);
            }
            OnPropertyChanged(nameof(AvailableGroups));
        }
    }
}
