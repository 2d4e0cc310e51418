/*
 * Value used to name an element: none, CNC mark, material, sort mark, or mark.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum ElementIdNameType
    {
        None = 0,
        CNCMark = 1,
        MaterialName = 2,
        FMSortMark = 3,
        Mark = 4
    }
}
