using System.Collections.Generic;
using MideLia.Common.Filtering.Interfaces;

namespace MideLia.Common.Filtering.Model
{
    /// <summary>
    /// The filters offered for choosing elements in a configuration window.
    /// </summary>
    public class FilteringBy3ViewModel<TElement, TProperty, TValue>
    {
        public FilteringBy3ViewModel(IEnumerable<IFilterBy<TElement, TProperty, TValue>> availableFilters)
        {
            AvailableFilters = availableFilters == null
                ? new List<IFilterBy<TElement, TProperty, TValue>>()
                : new List<IFilterBy<TElement, TProperty, TValue>>(availableFilters);
        }

        public List<IFilterBy<TElement, TProperty, TValue>> AvailableFilters { get; }
    }
}
