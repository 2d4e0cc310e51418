using System.Windows;
using System.Windows.Controls;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.DrawStrategies
{
    /// <summary>
    /// Top or bottom plates in section: the plies stacked on each other, on the stud they sit on
    /// (drawn as the faces of the layer below a bottom plate or above a top plate).
    /// </summary>
    public class CustomJoinPlates : CustomJoinDrawBase
    {
        public CustomJoinPlates(Canvas canvas) : base(canvas)
        {
        }

        protected override bool StackVertically => true;

        protected override void DrawContext(Rect bounds, CustomJoinTypeIdentity identity)
        {
            bool top = identity != null && (identity.StudType == Mark.StudType.TopStud || identity.StudType == Mark.StudType.TopCover);
            // The stud side: under the stack for top plates, above it for bottom plates.
            double studY = top ? bounds.Bottom : bounds.Top;
            AddLine(bounds.Left, studY, bounds.Right, studY);
        }
    }
}
