// Stands in for the host's API (Autodesk.Revit.DB.CurveArray): a list of curves.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CurveArray : IEnumerable<Curve>
    {
        private readonly List<Curve> _items = new List<Curve>();

        public int Size => _items.Count;
        public bool IsEmpty => _items.Count == 0;
        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public Curve this[int index] { get => _items[index]; set => _items[index] = value; }
        public void Append(Curve curve) => _items.Add(curve);
        public IEnumerator<Curve> GetEnumerator() => _items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
