// Stands in for the host's API (Autodesk.Revit.UI.Result): how an external command or application ended.
namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1,
    }
}
