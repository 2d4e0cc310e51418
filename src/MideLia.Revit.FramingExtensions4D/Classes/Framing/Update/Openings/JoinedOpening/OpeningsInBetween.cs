using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening
{
    /// <summary>
    /// The gap between two neighbouring joined openings: the right edge of the left opening
    /// (<see cref="Left"/>), the left edge of the right opening (<see cref="Right"/>) and the line
    /// in the middle of the gap (<see cref="Common"/>).
    /// </summary>
    public class OpeningsInBetween
    {
        /// <summary>
        /// The edge of the opening on the left of the gap.
        /// </summary>
        public OpeningVerticalEdge Left { get; set; }

        /// <summary>
        /// The edge of the opening on the right of the gap.
        /// </summary>
        public OpeningVerticalEdge Right { get; set; }

        /// <summary>
        /// The line in the middle of the gap.
        /// </summary>
        public OpeningVerticalEdge Common { get; set; }

        /// <summary>
        /// Both openings are sloped and they don't share one header, so their headers meet in the
        /// centre of the gap.
        /// </summary>
        public bool LeftAndRightOpeningsAreSlopedAndNotOneHeaderJoinHeadersInCenter { get; set; }

        /// <summary>
        /// Width of the gap: the distance between the left and right edge lines, measured across
        /// the left line's direction. 0 when an edge line is missing.
        /// </summary>
        public double GapWidth
        {
            get
            {
                Line left = Left?.Line?.GetLine();
                Line right = Right?.Line?.GetLine();
                if (left == null || right == null)
                    return 0;

                XYZ direction = left.Direction;
                XYZ offset = right.GetEndPoint(0).Subtract(left.GetEndPoint(0));
                XYZ across = offset.Subtract(direction.Multiply(offset.DotProduct(direction)));
                return across.GetLength();
            }
        }
    }
}
