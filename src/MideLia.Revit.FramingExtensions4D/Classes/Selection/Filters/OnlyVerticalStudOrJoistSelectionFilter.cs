using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets only the vertical members of a frame be picked (studs of a wall, joists of a floor or
    /// roof): frame members whose location line runs along the bottom-to-top axis of their framed
    /// host. References never pass.
    /// </summary>
    public class OnlyVerticalStudOrJoistSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (!(element is FamilyInstance) || !((element.Location as LocationCurve)?.Curve is Line line))
            {
                return false;
            }
            try
            {
                var host = element.GetFramedHostObjectFromStud();
                return host != null && VectorUtils.IsParallel(line.Direction, host.Fv.BottomToTop);
            }
            catch
            {
                return false;
            }
        }

        public virtual bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
