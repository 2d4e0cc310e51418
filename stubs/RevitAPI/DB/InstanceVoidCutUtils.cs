// Stands in for the host's API (Autodesk.Revit.DB.InstanceVoidCutUtils): records family instances whose voids cut
// other elements.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class InstanceVoidCutUtils
    {
        private const string VoidCut = "voidcut";

        /// <summary>Only family instances can carry a cutting void.</summary>
        public static bool IsVoidInstanceCuttingElement(Element element)
        {
            // Any family instance passes this stub check, whereas Revit's returns true only for an
            // instance whose family has unattached voids that can cut.
            return element is FamilyInstance;
        }

        public static bool CanBeCutWithVoid(Element element)
        {
            return element is HostObject || element is FamilyInstance;
        }

        public static void AddInstanceVoidCut(Document document, Element element, Element cuttingInstance)
        {
            if (!IsVoidInstanceCuttingElement(cuttingInstance) || !CanBeCutWithVoid(element))
            {
                throw new Exceptions.ArgumentException("The instance cannot cut the element.");
            }
            document.AddRelation(VoidCut, cuttingInstance.Id, element.Id);
        }

        public static void RemoveInstanceVoidCut(Document document, Element element, Element cuttingInstance)
        {
            document.RemoveRelation(VoidCut, cuttingInstance.Id, element.Id);
        }

        public static bool InstanceVoidCutExists(Element element, Element cuttingInstance)
        {
            return element.Document.HasRelation(VoidCut, cuttingInstance.Id, element.Id);
        }
    }
}
