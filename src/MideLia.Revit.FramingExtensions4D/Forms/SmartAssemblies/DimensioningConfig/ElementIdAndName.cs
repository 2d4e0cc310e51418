using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// An element (a category, a tag type) offered in a list: its id and the name shown.
    /// </summary>
    public class ElementIdAndName
    {
        public ElementIdAndName()
        {
        }

        public ElementIdAndName(ElementId id, string name)
        {
            Id = id;
            Name = name;
        }

        public ElementId Id { get; set; } = ElementId.InvalidElementId;

        public string Name { get; set; } = string.Empty;

        public override string ToString()
        {
            return Name ?? string.Empty;
        }
    }
}
