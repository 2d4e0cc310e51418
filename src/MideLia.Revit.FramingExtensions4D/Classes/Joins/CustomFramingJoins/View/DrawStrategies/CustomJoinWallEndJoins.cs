using System.Windows;
using System.Windows.Controls;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// The members at a frame end (or a stud, king or trimmer group) in plan: a row along the wall
    /// starting at the end, drawn as a line across the layer on the side the row starts from (the
    /// right side when drawn from right to left), with the faces of the layer.
    /// </summary>
    public class CustomJoinWallEndJoins : CustomJoinDrawBase
    {
        public CustomJoinWallEndJoins(Canvas canvas) : base(canvas)
        {
        }

        protected override void DrawContext(Rect bounds, CustomJoinTypeIdentity identity)
        {
            bool fromRight = identity != null && identity.DrawDirection == CustomJoinDrawDirection.RightToLeft;
            double endX = fromRight ? bounds.Right : bounds.Left;
            AddLine(endX, bounds.Top, endX, bounds.Bottom);
            AddLine(bounds.Left, bounds.Top, bounds.Right, bounds.Top);
            AddLine(bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
        }
    }
}
