// Stands in for the host's API (Autodesk.Revit.DB.Mechanical.Space, SpatialElement): a space placed at a point of a level.
namespace Autodesk.Revit.DB.Mechanical
{
    public class Space : SpatialElement
    {
        internal Space(Document document, Level level, XYZ point)
            : base(document, BuiltInCategory.OST_MEPSpaces)
        {
            LevelId = level.Id;
            SetLocation(new LocationPoint(point, 0));
            Name = "Space";
            Number = (document.GetElementsOfType(typeof(Space)).Count + 1).ToString();
        }

        public double UnboundedHeight { get; set; } = 10.0;
    }
}

namespace Autodesk.Revit.DB
{
    public class SpatialElement : Element
    {
        internal SpatialElement(Document document, BuiltInCategory category)
            : base(document, category)
        {
        }

        public string Number { get; set; }

        public double Area { get; internal set; }

        public double Perimeter { get; internal set; }

        public Level Level => Document.GetElement(LevelId) as Level;
    }
}
