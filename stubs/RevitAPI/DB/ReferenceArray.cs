// Stands in for the host's API (Autodesk.Revit.DB.ReferenceArray): a list of references.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ReferenceArray : IEnumerable<Reference>
    {
        private readonly List<Reference> _items = new List<Reference>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Reference this[int index] { get => _items[index]; set => _items[index] = value; }

        public Reference get_Item(int index) => _items[index];

        public void set_Item(int index, Reference value) => _items[index] = value;

        public void Append(Reference reference) => _items.Add(reference);

        public void Insert(Reference reference, int index) => _items.Insert(index, reference);

        public void Clear() => _items.Clear();

        public IEnumerator<Reference> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
