using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Lets only frame members be picked: family instances placed by framing, which carry the stud
    /// data naming their framed host. References never pass.
    /// </summary>
    public class StudSelectionFilter : ISelectionFilter
    {
        public virtual bool AllowElement(Element element)
        {
            return element is FamilyInstance && element.GetFramedHostObjectFromStud() != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
