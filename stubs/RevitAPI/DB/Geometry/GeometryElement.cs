// Stands in for the host's API (Autodesk.Revit.DB.GeometryElement, GeometryInstance, Options): an element's geometry.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> _objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects)
        {
            _objects = objects.ToList();
        }

        public GeometryElement GetTransformed(Transform transform)
        {
            // Only solids are transformed in this stub; curves, points and nested instances pass
            // through unchanged, whereas Revit transforms every object in the element.
            return new GeometryElement(_objects.Select(o => o is Solid s ? s.CreateTransformed(transform) : o));
        }

        public IEnumerator<GeometryObject> GetEnumerator() => _objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement _symbolGeometry;

        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            _symbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public Transform Transform { get; }

        public GeometryElement GetInstanceGeometry() => _symbolGeometry.GetTransformed(Transform);
    }

    public class Options
    {
        public bool ComputeReferences { get; set; }

        public View View { get; set; }
    }
}
