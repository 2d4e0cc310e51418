using System.Linq;
using MideLia.Common.Filtering.Interfaces;
using MideLia.Common.Filtering.Model;

namespace MideLia.CommonControls.Filtering.Implementations.Persistance
{
    /// <summary>
    /// Moves a filter row between its view model and the form a configuration keeps it in.
    /// </summary>
    public static class PersitedFilterWithBooleanOperationManager<TElement, TProperty>
    {
        /// <summary>
        /// Loads a kept row into the filter row: the offered filter whose Name matches, the value
        /// and the boolean operation. A null config or an unknown filter name leaves the row unused
        /// (no filter, empty value, "And"). Nothing happens without a filter row.
        /// </summary>
        public static void SetValuesByConfig(FilterWithBooleanOperationViewModel<TElement, TProperty, object> filter,
            IPersistedFilterWithBooleanOperation config)
        {
            if (filter == null)
            {
                return;
            }

            filter.SelectedFilter = string.IsNullOrEmpty(config?.FilterName)
                ? null
                : filter.AvailableFilters.FirstOrDefault(x => x != null && x.Name == config.FilterName);
            filter.Value = filter.SelectedFilter == null ? string.Empty : config.Value;
            filter.BooleanOperation = config?.BooleanOperation;
        }
    }
}
