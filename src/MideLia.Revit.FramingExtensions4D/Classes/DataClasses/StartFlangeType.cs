/*
 * Start flange source: default, self or external; Default is value 0.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum StartFlangeType
    {
        Default,
        Self,
        External
    }
}
