using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// Where a part comes from.
    /// </summary>
    public static class PartSourceUtils
    {
        /// <summary>
        /// The host object the part was made from, through the parts it was divided from; null
        /// when there is none.
        /// </summary>
        public static HostObject GetSourceHost(Part part)
        {
            return GetSourceHost(part, 0);
        }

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
    }
}
