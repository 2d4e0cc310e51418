/*
 * Chooses whether schedule settings come from a schedule instance or a schedule view template.
 * Each value has a localization key and a fallback caption.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate.Schedule
{
    public enum ScheduleViewTemplateType
    {
        [LocalizationKey("globalCaptionScheduleInstanceViewTemplateType", "Schedule Instance")]
        ScheduleInstance = 0,
        [LocalizationKey("globalCaptionScheduleViewTemplateType", "Schedule View Template")]
        ScheduleViewTemplate = 1
    }
}
