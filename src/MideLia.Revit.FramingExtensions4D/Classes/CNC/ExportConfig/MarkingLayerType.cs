/*
 * Marking layers, numbered by suffix: vertical nailers first, horizontal nailers second.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum MarkingLayerType
    {
        VerticalNailers_Nr1 = 0,
        HorizontalNailers_Nr2 = 1
    }
}
