// Stands in for the host's API (Autodesk.Revit.DB.ElementTransformUtils): moves an element by its location.
namespace Autodesk.Revit.DB
{
    public static class ElementTransformUtils
    {
        /// <summary>
        /// No open transaction is needed here, whereas Revit throws outside one.
        /// </summary>
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            LocationOf(document, elementToMove).Move(translation);
        }

        private static Location LocationOf(Document document, ElementId id)
        {
            var element = document.GetElement(id) ?? throw new Exceptions.ArgumentException("The element is not in the document.");
            return element.Location ?? throw new Exceptions.ArgumentException("The element has no location to move.");
        }
    }
}
