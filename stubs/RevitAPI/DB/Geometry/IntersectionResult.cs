// Stands in for the host's API (Autodesk.Revit.DB.IntersectionResult, IntersectionResultArray, SetComparisonResult).
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class IntersectionResult
    {
        public XYZ XYZPoint { get; internal set; }
        public double Parameter { get; internal set; }
        public double Distance { get; internal set; }
    }

    public class IntersectionResultArray : IEnumerable<IntersectionResult>
    {
        private readonly List<IntersectionResult> _items = new List<IntersectionResult>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        public IntersectionResult get_Item(int index) => _items[index];

        public void Append(IntersectionResult item) => _items.Add(item);

        public IEnumerator<IntersectionResult> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public enum SetComparisonResult
    {
        LeftEmpty = 2,
        RightEmpty = 4,
        BothEmpty = 6,
        Subset = 8,
        Superset = 16,
        Overlap = 32,
        Disjoint = 64,
        Equal = 128,
    }
}
