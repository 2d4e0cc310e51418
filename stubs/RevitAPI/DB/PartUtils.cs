// Stands in for the host's API (Autodesk.Revit.DB.PartUtils): makes one part per layer of walls and floors.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class PartUtils
    {
        public static bool IsValidForCreateParts(Document document, LinkElementId hostOrLinkElementId)
        {
            var element = document.GetElement(hostOrLinkElementId.HostElementId);
            return element is HostObject && (document.GetElement(element.GetTypeId()) as HostObjAttributes)?.GetCompoundStructure() != null;
        }

        public static bool AreElementsValidForCreateParts(Document document, ICollection<ElementId> elementIds)
        {
            return elementIds.All(id => IsValidForCreateParts(document, new LinkElementId(id)));
        }

        public static void CreateParts(Document document, ICollection<ElementId> elementIds)
        {
            if (!AreElementsValidForCreateParts(document, elementIds))
            {
                throw new Exceptions.ArgumentException("Some elements cannot be divided into parts.");
            }
            var maker = new PartMaker(document, elementIds);
            document.AddElement(maker);
            foreach (var id in elementIds)
            {
                var host = (HostObject)document.GetElement(id);
                var layers = ((HostObjAttributes)document.GetElement(host.GetTypeId())).GetCompoundStructure().LayerCount;
                for (var i = 0; i < layers; i++)
                {
                    document.AddElement(new Part(document, host, i, maker.Id));
                }
            }
        }

        public static PartMaker GetAssociatedPartMaker(Document document, ElementId elementId)
        {
            return document.AllElements().OfType<PartMaker>().FirstOrDefault(m => m.IsSourceElement(elementId));
        }

        public static ICollection<ElementId> GetAssociatedParts(Document document, ElementId elementId, bool includePartsWithAssociatedParts, bool includeAllChildren)
        {
            return document.AllElements().OfType<Part>().Where(p => p.SourceElementId == elementId).Select(p => p.Id).ToList();
        }

        public static bool HasAssociatedParts(Document document, ElementId elementId)
        {
            return GetAssociatedParts(document, elementId, true, true).Count > 0;
        }

        public static bool IsPartDerivedFromLink(Part part) => false;
    }
}
