/*
 * Applies settings from a template schedule view onto another schedule view.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    public interface IScheduleTemplateSetter
    {
        void Apply(ViewSchedule template, ViewSchedule schedule);
    }
}
