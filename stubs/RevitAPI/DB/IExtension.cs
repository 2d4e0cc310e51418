// Stands in for the host's API (Autodesk.Revit.DB.IExtension): the end extension utility of a framing member (beams
// and braces); the add-in only asks whether a member has one.
namespace Autodesk.Revit.DB
{
    public interface IExtension
    {
    }

    internal class FramingEndExtension : IExtension
    {
    }
}
