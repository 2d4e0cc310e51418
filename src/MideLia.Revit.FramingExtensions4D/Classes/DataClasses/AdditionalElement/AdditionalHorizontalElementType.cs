/*
 * Two kinds of additional horizontal element; Standart is value 0 and the default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement
{
    public enum AdditionalHorizontalElementType
    {
        Standart,
        AddedAsExternalElement
    }
}
