// Stands in for the host's API (Autodesk.Revit.DB.Edge, EdgeArray, EdgeArrayArray, FaceArray): the edges and faces
// of a solid.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Edge : GeometryObject
    {
        private readonly Curve _curve;

        internal Edge(Curve curve)
        {
            _curve = curve;
        }

        public Reference Reference { get; internal set; }

        public double ApproximateLength => _curve.Length;

        public Curve AsCurve() => _curve.Clone();

        public Curve AsCurveFollowingFace(Face faceForDir) => _curve.Clone();

        public XYZ Evaluate(double param) => _curve.Evaluate(param, true);

        public IList<XYZ> Tessellate() => _curve.Tessellate();
    }

    public class EdgeArray : StandIn.GeometryArray<Edge>
    {
    }

    public class EdgeArrayArray : StandIn.GeometryArray<EdgeArray>
    {
    }

    public class FaceArray : StandIn.GeometryArray<Face>
    {
    }
}

namespace Autodesk.Revit.DB.StandIn
{
    /// <summary>The list behind the host's geometry arrays.</summary>
    public abstract class GeometryArray<T> : IEnumerable<T>
    {
        private readonly List<T> _items = new List<T>();

        public int Size => _items.Count;

        public bool IsEmpty => _items.Count == 0;

        [System.Runtime.CompilerServices.IndexerName("ItemAt")]
        public T this[int index] => _items[index];

        public T get_Item(int index) => _items[index];

        public void Append(T item) => _items.Add(item);

        public void Clear() => _items.Clear();

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
