using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    /// <summary>
    /// A group of elements under its key, made by hand (for example the elements of one additional
    /// element group under the group's UID), usable where a LINQ grouping is expected.
    /// </summary>
    public class MyGrouping<TKey, TElement> : IGrouping<TKey, TElement>
    {
        private readonly List<TElement> _elements;

        public MyGrouping(TKey key, IEnumerable<TElement> elements)
        {
            Key = key;
            _elements = elements?.ToList() ?? new List<TElement>();
        }

        public TKey Key { get; }

        public IEnumerator<TElement> GetEnumerator()
        {
            return _elements.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
