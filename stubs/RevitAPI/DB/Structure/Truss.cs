// Stands in for the host's API (Autodesk.Revit.DB.Structure.Truss): the type only; the add-in makes no truss.
namespace Autodesk.Revit.DB.Structure
{
    public class Truss : Element
    {
        private Truss(Document document)
            : base(document, BuiltInCategory.OST_StructuralFraming)
        {
        }
    }
}
