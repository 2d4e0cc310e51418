using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets only structural framing beams placed by a location line that belong to no frame (they
    /// carry no stud data) be picked. References never pass.
    /// </summary>
    public class NonFrameLineBasedBeamSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            return element is FamilyInstance
                   && element.Category?.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFraming
                   && (element.Location as LocationCurve)?.Curve is Line
                   && StudInfo.HasNoStudInfo(element);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
