// Stands in for the host's API (Autodesk.Revit.DB.JoinGeometryUtils): records which elements' geometry is joined.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class JoinGeometryUtils
    {
        private const string Join = "join";

        public static void JoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            if (firstElement.Id == secondElement.Id)
            {
                throw new Exceptions.ArgumentException("An element cannot be joined to itself.");
            }
            if (AreElementsJoined(document, firstElement, secondElement))
            {
                throw new Exceptions.ArgumentException("The elements are already joined.");
            }
            document.AddRelation(Join, firstElement.Id, secondElement.Id);
        }

        public static void UnjoinGeometry(Document document, Element firstElement, Element secondElement)
        {
            if (!AreElementsJoined(document, firstElement, secondElement))
            {
                throw new Exceptions.ArgumentException("The elements are not joined.");
            }
            document.RemoveRelation(Join, firstElement.Id, secondElement.Id);
            document.RemoveRelation(Join, secondElement.Id, firstElement.Id);
        }

        public static bool AreElementsJoined(Document document, Element firstElement, Element secondElement)
        {
            return document.HasRelation(Join, firstElement.Id, secondElement.Id) || document.HasRelation(Join, secondElement.Id, firstElement.Id);
        }

        public static ICollection<ElementId> GetJoinedElements(Document document, Element element)
        {
            return document.Relations.Where(r => r.Item1 == Join && (r.Item2 == element.Id || r.Item3 == element.Id))
                .Select(r => r.Item2 == element.Id ? r.Item3 : r.Item2).Distinct().ToList();
        }

        /// <summary>The first element of a join cuts the second until the order is switched.</summary>
        public static bool IsCuttingElementInJoin(Document document, Element firstElement, Element secondElement)
        {
            if (!AreElementsJoined(document, firstElement, secondElement))
            {
                throw new Exceptions.ArgumentException("The elements are not joined.");
            }
            return document.HasRelation(Join, firstElement.Id, secondElement.Id);
        }

        public static void SwitchJoinOrder(Document document, Element firstElement, Element secondElement)
        {
            var firstCuts = IsCuttingElementInJoin(document, firstElement, secondElement);
            document.RemoveRelation(Join, firstElement.Id, secondElement.Id);
            document.RemoveRelation(Join, secondElement.Id, firstElement.Id);
            if (firstCuts)
            {
                document.AddRelation(Join, secondElement.Id, firstElement.Id);
            }
            else
            {
                document.AddRelation(Join, firstElement.Id, secondElement.Id);
            }
        }
    }
}
