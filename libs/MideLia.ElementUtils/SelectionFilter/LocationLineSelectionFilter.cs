using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace MideLia.ElementUtils.SelectionFilter
{
    /// <summary>
    /// Lets the user pick elements placed by a straight location line; with OnlyFamilyInstance
    /// (the default) only family instances such as beams and columns.
    /// </summary>
    public class LocationLineSelectionFilter : ISelectionFilter
    {
        public bool OnlyFamilyInstance { get; set; } = true;

        public bool AllowElement(Element elem)
        {
            if (elem == null)
                return false;
            if (OnlyFamilyInstance && !(elem is FamilyInstance))
                return false;
            var location = elem.Location as LocationCurve;
            return location?.Curve is Line;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
    }
}
