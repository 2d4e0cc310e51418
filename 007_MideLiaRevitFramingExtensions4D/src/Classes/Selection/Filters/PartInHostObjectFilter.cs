using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets only parts be picked that were made from a host object (a layer of a wall, floor or
    /// roof) of the current tool's categories; references never pass.
    /// </summary>
    public class PartInHostObjectFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            if (!(element is Part part))
            {
                return false;
            }
            try
            {
                var categories = GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(false);
                return part.GetSourceElementIds()
                    .Select(x => part.Document.GetElement(x.HostElementId))
                    .Any(x => x is HostObject && x.Category != null && categories.Contains(x.Category.Id.IntegerValue));
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
