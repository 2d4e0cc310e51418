// Stands in for the host's API (Autodesk.Revit.DB.GeometryObject): the base of geometry items.
namespace Autodesk.Revit.DB
{
    public abstract class GeometryObject
    {
    }
}
