// Stands in for the host's API (Autodesk.Revit.DB.SolidSolidCutUtils, CutFailureReason): records which element's
// solid cuts which.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class SolidSolidCutUtils
    {
        private const string SolidCut = "solidcut";

        public static bool IsAllowedForSolidCut(Element element)
        {
            return element is FamilyInstance || element is HostObject || element is Part;
        }

        /// <summary>
        /// The host can also report CutFailed, which this stub never gives, since it looks only at
        /// element kinds and at cuts already recorded.
        /// </summary>
        public static bool CanElementCutElement(Element cuttingElement, Element cutElement, out CutFailureReason reason)
        {
            reason = CutFailureReason.CutAllowed;
            if (cuttingElement.Id == cutElement.Id || !IsAllowedForSolidCut(cuttingElement) || !IsAllowedForSolidCut(cutElement))
            {
                reason = CutFailureReason.CutNotAllowedForElement;
            }
            else if (cutElement.Document.HasRelation(SolidCut, cutElement.Id, cuttingElement.Id))
            {
                reason = CutFailureReason.CutCreatesCircularDependency;
            }
            else if (cutElement.Document.HasRelation(SolidCut, cuttingElement.Id, cutElement.Id))
            {
                reason = CutFailureReason.CutAlreadyExists;
            }
            return reason == CutFailureReason.CutAllowed;
        }

        public static void AddCutBetweenSolids(Document document, Element solidToBeCut, Element cuttingSolid)
        {
            if (!CanElementCutElement(cuttingSolid, solidToBeCut, out var reason))
            {
                throw new Exceptions.ArgumentException("The cut cannot be added: " + reason + ".");
            }
            document.AddRelation(SolidCut, cuttingSolid.Id, solidToBeCut.Id);
        }

        public static void RemoveCutBetweenSolids(Document document, Element first, Element second)
        {
            document.RemoveRelation(SolidCut, first.Id, second.Id);
            document.RemoveRelation(SolidCut, second.Id, first.Id);
        }

        public static bool CutExistsBetweenElements(Element first, Element second, out bool firstCutsSecond)
        {
            var document = first.Document;
            firstCutsSecond = document.HasRelation(SolidCut, first.Id, second.Id);
            return firstCutsSecond || document.HasRelation(SolidCut, second.Id, first.Id);
        }

        public static ICollection<ElementId> GetCuttingSolids(Element element)
        {
            return element.Document.Relations.Where(r => r.Item1 == SolidCut && r.Item3 == element.Id).Select(r => r.Item2).ToList();
        }

        public static ICollection<ElementId> GetSolidsBeingCut(Element element)
        {
            return element.Document.Relations.Where(r => r.Item1 == SolidCut && r.Item2 == element.Id).Select(r => r.Item3).ToList();
        }
    }

    public enum CutFailureReason
    {
        CutAllowed = 0,
        CutNotAllowedForElement = 1,
        CutCreatesCircularDependency = 2,
        CutAlreadyExists = 3,
        CutFailed = 4,
    }
}
