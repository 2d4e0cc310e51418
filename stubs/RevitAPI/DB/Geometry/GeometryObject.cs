// Stands in for the host's API (Autodesk.Revit.DB.GeometryObject): the base of geometry items.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
        public int Id { get; internal set; } = -1;

        public ElementId GraphicsStyleId { get; private set; } = ElementId.InvalidElementId;

        public bool IsElementGeometry => true;

        public bool IsReadOnly => false;

        public void SetGraphicsStyleId(ElementId id)
        {
            GraphicsStyleId = id;
        }
    }
}
