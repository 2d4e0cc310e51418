// Stands in for the host's API (Autodesk.Revit.DB.SketchPlane): a work plane in the model.
namespace Autodesk.Revit.DB
{
    public class SketchPlane : Element
    {
        private readonly Plane _plane;

        private SketchPlane(Document document, Plane plane)
            : base(document, BuiltInCategory.INVALID)
        {
            _plane = plane;
            Name = "Sketch Plane";
        }

        public Plane GetPlane() => _plane;

        public static SketchPlane Create(Document document, Plane plane)
        {
            var sketchPlane = new SketchPlane(document, plane);
            document.AddElement(sketchPlane);
            return sketchPlane;
        }
    }
}
