using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Common.Filtering.Interfaces;
using MideLia.Common.Model;
using MideLia.Repository.Repositories.Interfaces;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    /// <summary>
    /// The details shared by all tabs of the selected rule, with the dimension groups and the
    /// parameter filters offered for the rule's category (or group, for a rule without one).
    /// </summary>
    public class CommonMeasureDetailsViewModel : ViewModelBaseForDetails
    {
        public MeasureRuleWrapper Rule { get; private set; }

        public List<DisplayModel> AvailableGroups { get; private set; } = new List<DisplayModel>();

        public List<IFilterBy<Element, Parameter, Object>> AvailableFilters { get; private set; } = new List<IFilterBy<Element, Parameter, Object>>();

        public void ChangeTotalMeasureDetails(MeasureRuleWrapper rule,
            IGetRepositoryWithCategory<DisplayModel> groupRepository,
            IGetRepositoryWithCategory<IFilterBy<Element, Parameter, Object>> availableParameterFiltersRepository)
        {
            Rule = rule;
            var category = RuleCategoryKey(rule);
            AvailableGroups = groupRepository.Get(category).ToList();
            AvailableFilters = availableParameterFiltersRepository.Get(category).ToList();
            RefreshAll();
        }

        /// <summary>
        /// The category id as text, or the group id for a rule without a category.
        /// </summary>
        public static string RuleCategoryKey(MeasureRuleWrapper rule)
        {
            return (rule.Model.Category == -1 ? rule.Model.GroupId : rule.Model.Category).ToString();
        }
    }
}
