using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.PartUtilities
{
    /// <summary>
    /// Walks a part's chain of source elements: a divided part comes from its parent part, a part
    /// made from a layer comes from the wall, floor or roof.
    /// </summary>
    public static class PartHierarchyExtensions
    {
        // Guards against a broken source chain that loops back on itself.
        private const int MaxDepth = 64;

        /// <summary>
        /// The first part of the chain: the part made directly from the host's layer. The part
        /// itself when it was not divided from another part.
        /// </summary>
        public static Part GetPartsMostParentPart(this Part part)
        {
            var current = part;
            for (var depth = 0; current != null && depth < MaxDepth; depth++)
            {
                var parent = GetSourceElements(current).OfType<Part>().FirstOrDefault();
                if (parent == null)
                {
                    return current;
                }
                current = parent;
            }
            return current;
        }

        /// <summary>
        /// The host object (wall, floor, roof) the part was made from, through the parts it was
        /// divided from; null when the chain ends in no host object.
        /// </summary>
        public static HostObject GetPartsHost(this Part part)
        {
            var mostParent = part.GetPartsMostParentPart();
            return mostParent == null ? null : GetSourceElements(mostParent).OfType<HostObject>().FirstOrDefault();
        }

        private static Element[] GetSourceElements(Part part)
        {
            return part.GetSourceElementIds()
                .Select(x => part.Document.GetElement(x.HostElementId))
                .Where(x => x != null)
                .ToArray();
        }
    }
}
