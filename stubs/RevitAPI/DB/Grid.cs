// Stands in for the host's API (Autodesk.Revit.DB.Grid): a named datum line of the model.
namespace Autodesk.Revit.DB
{
    public class Grid : Element
    {
        private Grid(Document document, Curve curve)
            : base(document, BuiltInCategory.OST_Grids)
        {
            Curve = curve;
        }

        public Curve Curve { get; }

        public static Grid Create(Document document, Line line)
        {
            var grid = new Grid(document, line);
            document.AddElement(grid);
            return grid;
        }
    }
}
