// Stands in for the host's API (Autodesk.Revit.DB.Structure.Truss): a truss along a curve.
namespace Autodesk.Revit.DB.Structure
{
    public class Truss : Element
    {
        private Truss(Document document, Curve curve)
            : base(document, BuiltInCategory.OST_StructuralFraming)
        {
            SetLocation(new LocationCurve(curve));
        }

        public Curve Curve => ((LocationCurve)Location).Curve;

        public static Truss Create(Document document, ElementId trussTypeId, ElementId sketchPlaneId, Curve trussCurve)
        {
            var truss = new Truss(document, trussCurve) { TypeId = trussTypeId };
            document.AddElement(truss);
            return truss;
        }
    }
}
