using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
    /// <summary>
    /// The part name of the element: the name of its type (for a framing member, e.g.
    /// "45x145"), or the element's own name when it has no type.
    /// </summary>
    public class CNCPartNameNI : NamingItemBase
    {
        public CNCPartNameNI() : base("2D7A4C90-5E63-4F0B-8A2C-71B9E4D03A22", "Part Name")
        {
        }

        public override string GetValue(Element element)
        {
            if (element == null)
            {
                return "";
            }
            var type = element.Document?.GetElement(element.GetTypeId());
            return ((type != null ? type.Name : element.Name) ?? "").Trim();
        }
    }
}
