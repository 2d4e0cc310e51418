// Stands in for the host's API (Autodesk.Revit.DB.ParameterSet): the parameters of an element.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ParameterSet : IEnumerable<Parameter>
    {
        private readonly List<Parameter> _items;

        internal ParameterSet(IEnumerable<Parameter> items)
        {
            _items = new List<Parameter>(items);
        }

        public IEnumerator<Parameter> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
