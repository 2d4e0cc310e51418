// Stands in for the host's API (Autodesk.Revit.DB.Surface): the base of analytic surfaces.
namespace Autodesk.Revit.DB
{
    public abstract class Surface
    {
    }
}
