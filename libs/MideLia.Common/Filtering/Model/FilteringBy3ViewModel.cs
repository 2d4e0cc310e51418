using System.Collections.Generic;
using MideLia.Common.Filtering.Interfaces;

namespace MideLia.Common.Filtering.Model
{
    /// <summary>
    /// The filters offered for choosing elements in a configuration window, and the three filter
    /// rows (Filter1..Filter3) chosen from them.
    /// </summary>
    public class FilteringBy3ViewModel<TElement, TProperty, TValue>
    {
        /// <summary>
        /// A null source gives an empty list. The source is copied, so later changes to it are not
        /// seen here.
        /// </summary>
        public FilteringBy3ViewModel(IEnumerable<IFilterBy<TElement, TProperty, TValue>> availableFilters)
        {
            AvailableFilters = availableFilters == null
                ? new List<IFilterBy<TElement, TProperty, TValue>>()
                : new List<IFilterBy<TElement, TProperty, TValue>>(availableFilters);
            // All three rows get the same AvailableFilters list instance, so a change to that list
            // is seen by each of them.
            Filter1 = new FilterWithBooleanOperationViewModel<TElement, TProperty, TValue>(AvailableFilters);
            Filter2 = new FilterWithBooleanOperationViewModel<TElement, TProperty, TValue>(AvailableFilters);
            Filter3 = new FilterWithBooleanOperationViewModel<TElement, TProperty, TValue>(AvailableFilters);
        }

        public List<IFilterBy<TElement, TProperty, TValue>> AvailableFilters { get; }

        public FilterWithBooleanOperationViewModel<TElement, TProperty, TValue> Filter1 { get; }

        public FilterWithBooleanOperationViewModel<TElement, TProperty, TValue> Filter2 { get; }

        public FilterWithBooleanOperationViewModel<TElement, TProperty, TValue> Filter3 { get; }
    }
}
