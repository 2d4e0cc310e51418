using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.GridUtils
{
    /// <summary>A straight grid and the vertical plane through its line.</summary>
    public class GridPlane
    {
        public GridPlane(Grid grid, Plane gridsPlane)
        {
            Grid = grid;
            GridsPlane = gridsPlane;
        }

        public Grid Grid { get; }

        public Plane GridsPlane { get; }
    }
}
