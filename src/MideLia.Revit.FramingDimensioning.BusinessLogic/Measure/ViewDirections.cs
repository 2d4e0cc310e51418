using Autodesk.Revit.DB;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure
{
    /// <summary>
    /// Directions of a view used to place dimension lines: a measure direction's side vector
    /// points to the side called 1 (up for horizontal lines, right for vertical lines).
    /// </summary>
    public static class ViewDirections
    {
        private static readonly ParallelVectorEqualityComparer Parallel = new ParallelVectorEqualityComparer();

        public static bool IsVertical(View view, XYZ direction)
        {
            return Parallel.Equals(view.UpDirection, direction);
        }

        public static bool IsHorizontal(View view, XYZ direction)
        {
            return Parallel.Equals(view.RightDirection, direction);
        }

        public static XYZ SideVector(View view, XYZ direction)
        {
            if (IsVertical(view, direction))
            {
                return view.RightDirection;
            }
            if (IsHorizontal(view, direction))
            {
                return view.UpDirection;
            }

            return view.ViewDirection.CrossProduct(direction).Normalize();
        }

        /// <summary>
        /// The vector projected onto the view plane; zero when it looks straight at the viewer.
        /// </summary>
        public static XYZ InViewPlane(View view, XYZ vector)
        {
            var normal = view.ViewDirection.Normalize();
            return vector - normal.Multiply(vector.DotProduct(normal));
        }
    }
}
