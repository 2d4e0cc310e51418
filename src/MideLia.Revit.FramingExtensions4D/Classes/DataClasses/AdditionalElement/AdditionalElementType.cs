/*
 * Lists the kinds of additional framing element; Vertical is value 0 and so the default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public enum AdditionalElementType
    {
        Vertical,
        Horizontal,
        Diagonal,
        SupportStudVertical,
        VerticalBlock,
    }
}
