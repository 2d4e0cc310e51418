// Stands in for the host's API (Autodesk.Revit.DB.JoinGeometryUtils): records which elements' geometry is joined.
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

        public static bool AreElementsJoined(Document document, Element firstElement, Element secondElement)
        {
            return document.HasRelation(Join, firstElement.Id, secondElement.Id) || document.HasRelation(Join, secondElement.Id, firstElement.Id);
        }
    }
}
