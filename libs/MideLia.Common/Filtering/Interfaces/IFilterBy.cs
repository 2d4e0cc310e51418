namespace MideLia.Common.Filtering.Interfaces
{
    /// <summary>
    /// One way of filtering elements: by a property of theirs (e.g. a parameter) and the value of
    /// that property. Name is what a filter list shows.
    /// </summary>
    public interface IFilterBy<TElement, TProperty, TValue>
    {
        string Name { get; }

        /// <summary>
        /// The property of element this filter looks at, or null when the element lacks it.
        /// </summary>
        TProperty GetProperty(TElement element);

        /// <summary>
        /// The value of that property on element.
        /// </summary>
        TValue GetValue(TElement element);
    }
}
