using System.Windows;
using System.Windows.Controls;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// A reinforcement inside a wall in plan: the members in a row along the wall, between the two
    /// faces of the layer drawn along the whole row.
    /// </summary>
    public class CustomJoinReinforcement : CustomJoinDrawBase
    {
        public CustomJoinReinforcement(Canvas canvas) : base(canvas)
        {
        }

        protected override void DrawContext(Rect bounds, CustomJoinTypeIdentity identity)
        {
            AddLine(bounds.Left, bounds.Top, bounds.Right, bounds.Top);
            AddLine(bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);
        }
    }
}
