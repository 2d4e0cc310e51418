using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
    /// <summary>
    /// The FM module mark of the element, the "FM Module Mark" parameter FmModuleWriter writes on
    /// the members of a module (custom join, vertical block, nogging module).
    /// </summary>
    public class FmModuleMarkNI : NamingItemBase
    {
        public const string FmModuleMarkParameterName = "FM Module Mark";

        public FmModuleMarkNI() : base("9C1E5B37-8A24-4D6F-B3E0-5F28A7C64B33", "FM Module Mark")
        {
        }

        public override string GetValue(Element element)
        {
            return element == null ? "" : ReadString(element.LookupParameter(FmModuleMarkParameterName));
        }
    }
}
