// Stands in for the host's API (Autodesk.Revit.DB.ViewSchedule): the type only; the add-in makes no schedule.
namespace Autodesk.Revit.DB
{
    public class ViewSchedule : View
    {
        private ViewSchedule(Document document, string name)
            : base(document, name, ViewType.Schedule)
        {
        }
    }
}
