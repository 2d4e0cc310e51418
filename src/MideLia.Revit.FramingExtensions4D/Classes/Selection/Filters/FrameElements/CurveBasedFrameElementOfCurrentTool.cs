using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements
{
    /// <summary>
    /// Lets only frame members placed by a location curve be picked whose framed host is of a
    /// category the current tool frames (walls, floors and ceilings, or roofs). References never
    /// pass.
    /// </summary>
    public class CurveBasedFrameElementOfCurrentTool : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (!(element is FamilyInstance) || !(element.Location is LocationCurve))
            {
                return false;
            }
            try
            {
                var host = element.GetFramedHostObjectFromStud();
                var hostElement = (Element)host?.ParentHost ?? host?.DirectFrameHost;
                return hostElement?.Category != null
                       && GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false).Contains(hostElement.Category.Id.IntegerValue);
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
