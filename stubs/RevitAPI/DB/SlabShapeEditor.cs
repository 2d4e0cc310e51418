// Stands in for the host's API (Autodesk.Revit.DB.SlabShapeEditor, SlabShapeVertex, SlabShapeVertexArray): the
// point-by-point shape edits of a floor or roof; it is enabled once the shape has been edited.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class SlabShapeEditor
    {
        private readonly List<SlabShapeVertex> _vertices = new List<SlabShapeVertex>();

        internal SlabShapeEditor()
        {
        }

        public bool IsEnabled { get; private set; }

        public SlabShapeVertexArray SlabShapeVertices
        {
            get
            {
                var array = new SlabShapeVertexArray();
                foreach (var vertex in _vertices)
                {
                    array.Append(vertex);
                }
                return array;
            }
        }

        public void Enable()
        {
            IsEnabled = true;
        }

        public SlabShapeVertex DrawPoint(XYZ location)
        {
            IsEnabled = true;
            var vertex = new SlabShapeVertex(location);
            _vertices.Add(vertex);
            return vertex;
        }

        public void ModifySubElement(SlabShapeVertex vertex, double offset)
        {
            IsEnabled = true;
            vertex.Position = new XYZ(vertex.Position.X, vertex.Position.Y, vertex.Position.Z + offset);
        }

        public void ResetSlabShape()
        {
            _vertices.Clear();
            IsEnabled = false;
        }
    }

    public class SlabShapeVertex
    {
        internal SlabShapeVertex(XYZ position)
        {
            Position = position;
        }

        public XYZ Position { get; internal set; }
    }

    public class SlabShapeVertexArray : StandIn.GeometryArray<SlabShapeVertex>
    {
    }
}
