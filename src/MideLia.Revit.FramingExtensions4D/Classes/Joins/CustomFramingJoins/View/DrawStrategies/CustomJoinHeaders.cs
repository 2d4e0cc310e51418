using System.Windows;
using System.Windows.Controls;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Headers and sills in section: the plies stacked over (a sill: under) the opening, whose edge
    /// is drawn as a line across the layer.
    /// </summary>
    public class CustomJoinHeaders : CustomJoinDrawBase
    {
        public CustomJoinHeaders(Canvas canvas) : base(canvas)
        {
        }

        protected override bool StackVertically => true;

        protected override void DrawContext(Rect bounds, CustomJoinTypeIdentity identity)
        {
            bool sill = identity != null && identity.StudType == Mark.StudType.SillStud;
            double openingY = sill ? bounds.Top : bounds.Bottom;
            AddLine(bounds.Left, openingY, bounds.Right, openingY);
        }
    }
}
