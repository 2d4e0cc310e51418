// Stands in for the host's API (Autodesk.Revit.DB.ElementTransformUtils): moves and rotates elements by their location.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            LocationOf(document, elementToMove).Move(translation);
        }

        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation)
        {
            foreach (var id in elementsToMove)
            {
                MoveElement(document, id, translation);
            }
        }

        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            LocationOf(document, elementToRotate).Rotate(axis, angle);
        }

        public static void RotateElements(Document document, ICollection<ElementId> elementsToRotate, Line axis, double angle)
        {
            foreach (var id in elementsToRotate)
            {
                RotateElement(document, id, axis, angle);
            }
        }

        private static Location LocationOf(Document document, ElementId id)
        {
            var element = document.GetElement(id) ?? throw new Exceptions.ArgumentException("The element is not in the document.");
            return element.Location ?? throw new Exceptions.ArgumentException("The element has no location to move.");
        }
    }
}
