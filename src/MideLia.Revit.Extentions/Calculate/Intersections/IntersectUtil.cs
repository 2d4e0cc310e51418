using Autodesk.Revit.DB;

namespace MideLia.Revit.Extentions.Calculate.Intersections
{
    /// <summary>
    /// Distances between curves of the model.
    /// </summary>
    public static class IntersectUtil
    {
        /// <summary>
        /// The distance between two parallel lines: how far the start of the first lies from the
        /// second line taken unbounded.
        /// </summary>
        public static double GetDistanceBetweenParallelLines(Document doc, Line first, Line second)
        {
            XYZ point = first.GetEndPoint(0);
            XYZ origin = second.GetEndPoint(0);
            XYZ direction = second.Direction.Normalize();
            XYZ toPoint = point - origin;
            return (toPoint - direction * toPoint.DotProduct(direction)).GetLength();
        }
    }
}
