using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems
{
    /// <summary>
    /// The CNC part number of the element: its Mark, the number the framing marks give a member.
    /// </summary>
    public class CNCPartNumberNI : NamingItemBase
    {
        public CNCPartNumberNI() : base("6B0F3F8E-0D4B-4C61-9E0B-3C7E1F2A5D11", "Part Number")
        {
        }

        public override string GetValue(Element element)
        {
            return element == null ? "" : ReadString(element.get_Parameter(BuiltInParameter.ALL_MODEL_MARK));
        }
    }
}
