// Stands in for the host's API (Autodesk.Revit.DB.Mechanical.Space, SpatialElement): the types only; the add-in places
// no space.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : SpatialElement
    {
        private Space(Document document)
            : base(document, BuiltInCategory.OST_MEPSpaces)
        {
        }
    }
}

namespace Autodesk.Revit.DB
{
    public class SpatialElement : Element
    {
        internal SpatialElement(Document document, BuiltInCategory category)
            : base(document, category)
        {
        }
    }
}
