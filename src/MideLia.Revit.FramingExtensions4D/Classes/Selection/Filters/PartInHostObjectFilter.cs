using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.Parts;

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
                var host = PartSourceUtils.GetSourceHost(part);
                return host?.Category != null && categories.Contains(host.Category.Id.IntegerValue);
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
