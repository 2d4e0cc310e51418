using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements
{
    /// <summary>
    /// Lets any structural framing instance placed by a straight location line be picked, framed
    /// or not. References never pass.
    /// </summary>
    public class LineBasedStrFramingFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            return element is FamilyInstance
                   && element.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming
                   && (element.Location as LocationCurve)?.Curve is Line;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
