/*
 * Cripple pattern, Pratt or Warren, each with Description text.
 */
using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public enum CrippleType
    {
        [Description("Pratt")] Pratt,
        [Description("Warren")] Warren
    }
}
