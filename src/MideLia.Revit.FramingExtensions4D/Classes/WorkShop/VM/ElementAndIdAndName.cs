using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop.VM
{
    /// <summary>
    /// An element offered in a list of a configuration window: the element itself (null for an
    /// entry such as "-- None --"), its id and the name shown.
    /// </summary>
    public class ElementAndIdAndName
    {
        public Element Elem { get; set; }

        public ElementId Id { get; set; } = ElementId.InvalidElementId;

        public string Name { get; set; } = string.Empty;

        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }
}
