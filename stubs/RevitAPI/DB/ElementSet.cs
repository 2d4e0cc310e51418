// Stands in for the host's API (Autodesk.Revit.DB.ElementSet): a set of elements.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ElementSet : IEnumerable<Element>
    {
        private readonly List<Element> _items = new List<Element>();

        public bool Insert(Element element)
        {
            if (Contains(element))
            {
                return false;
            }
            _items.Add(element);
            return true;
        }

        public bool Contains(Element element) => _items.Exists(e => e.Id == element.Id);

        public IEnumerator<Element> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
