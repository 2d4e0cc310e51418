// Stands in for the host's API (Autodesk.Revit.DB.ViewSchedule): a schedule view of one category.
namespace Autodesk.Revit.DB
{
    public class ViewSchedule : View
    {
        private ViewSchedule(Document document, string name, ElementId categoryId)
            : base(document, name, ViewType.Schedule)
        {
            CategoryId = categoryId;
        }

        internal ElementId CategoryId { get; }

        public static ViewSchedule CreateSchedule(Document document, ElementId categoryId)
        {
            var category = document.Settings.Categories[(BuiltInCategory)categoryId.IntegerValue];
            var schedule = new ViewSchedule(document, (category?.Name ?? "Multi-Category") + " Schedule", categoryId);
            document.AddElement(schedule);
            return schedule;
        }
    }
}
