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
                var host = GetSourceHost(part, 0);
                return host?.Category != null && categories.Contains(host.Category.Id.IntegerValue);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The host object the part was made from, through the parts it was divided from.
        /// </summary>
        private static HostObject GetSourceHost(Part part, int depth)
        {
            if (part == null || depth > 32)
            {
                return null;
            }
            foreach (var source in part.GetSourceElementIds().Select(x => part.Document.GetElement(x.HostElementId)))
            {
                if (source is HostObject host)
                {
                    return host;
                }
                var fromParent = GetSourceHost(source as Part, depth + 1);
                if (fromParent != null)
                {
                    return fromParent;
                }
            }
            return null;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
