/*
 * Left or right insert direction, each member tagged with a Localized key and default caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public enum InsertDirection
    {
        [Localized("columnNameLeft", "Left")]  Left,
        [Localized("columnNameRight", "Right")] Right
    }
}
