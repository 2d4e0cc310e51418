using System.Windows;
using System.Windows.Controls;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Noggings seen along the frame: the items side by side between the two studs they run
    /// between, drawn as lines at both ends of the row.
    /// </summary>
    public class CustomJoinNoggings : CustomJoinDrawBase
    {
        public CustomJoinNoggings(Canvas canvas) : base(canvas)
        {
        }

        protected override void DrawContext(Rect bounds, CustomJoinTypeIdentity identity)
        {
            AddLine(bounds.Left, bounds.Top, bounds.Left, bounds.Bottom);
            AddLine(bounds.Right, bounds.Top, bounds.Right, bounds.Bottom);
        }
    }
}
