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

        public Curve AsCurve() => _curve.Clone();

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

        public T get_Item(int index) => _items[index];

        public void Append(T item) => _items.Add(item);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
