// Stands in for the host's API (Autodesk.Revit.DB.Material, Color): a named material.
namespace Autodesk.Revit.DB
{
    public class Material : Element
    {
        private Material(Document document, string name)
            : base(document, BuiltInCategory.OST_Materials)
        {
            Name = name;
        }

        public string MaterialClass { get; set; } = string.Empty;

        public string MaterialCategory { get; set; } = string.Empty;

        public Color Color { get; set; } = new Color(127, 127, 127);

        public int Transparency { get; set; }

        public static ElementId Create(Document document, string name)
        {
            var material = new Material(document, name);
            document.AddElement(material);
            return material.Id;
        }
    }

    public class Color
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
        }

        public byte Red { get; set; }
        public byte Green { get; set; }
        public byte Blue { get; set; }
        public bool IsValid => true;
    }
}
