using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils
{
    /// <summary>
    /// Document-level queries and deletions: elements of a class, the open documents, deleting
    /// elements by element, id or unique id.
    /// </summary>
    public static class DocumentUtils
    {
        /// <summary>
        /// The elements of the document that are instances of the given class (e.g. typeof(Wall),
        /// typeof(FamilySymbol)), queried anew on each call.
        /// </summary>
        public static List<Element> GetElementsOfCategoryClass(this Document doc, System.Type type)
        {
            if (doc == null || type == null)
                return new List<Element>();
            return new FilteredElementCollector(doc).OfClass(type).ToElements().ToList();
        }

        /// <summary>All documents open in the application of the given document, that one first.</summary>
        public static List<Document> GetAllDocuments(Document doc)
        {
            var result = new List<Document>();
            if (doc == null)
                return result;
            result.Add(doc);
            foreach (Document other in doc.Application.Documents)
            {
                if (other != null && !result.Contains(other))
                    result.Add(other);
            }
            return result;
        }

        /// <summary>
        /// Deletes the element from its document. Returns the ids the document removed (the
        /// element and what depended on it), or null when the element was not deleted.
        /// </summary>
        public static ICollection<ElementId> DeleteElement(this Element element)
        {
            if (element == null || !element.IsValidObject)
                return null;
            return DeleteElement(element.Document, element.Id);
        }

        public static ICollection<ElementId> DeleteElement(this Document doc, Element element)
        {
            if (doc == null || element == null || !element.IsValidObject)
                return null;
            return DeleteElement(doc, element.Id);
        }

        /// <summary>Deletes the element with the given unique id, when the document has it.</summary>
        public static ICollection<ElementId> DeleteElement(this Document doc, string uniqueId)
        {
            if (doc == null || string.IsNullOrEmpty(uniqueId))
                return null;
            var element = doc.GetElement(uniqueId);
            if (element == null)
                return null;
            return DeleteElement(doc, element.Id);
        }

        public static ICollection<ElementId> DeleteElement(this Document doc, ElementId id)
        {
            if (doc == null || id == null || id == ElementId.InvalidElementId)
                return null;
            if (doc.GetElement(id) == null)
                return null;
            try
            {
                return doc.Delete(id);
            }
            catch (global::Autodesk.Revit.Exceptions.ArgumentException)
            {
                return null;
            }
        }

        /// <summary>Deletes every element of the list that is still in the document; returns the ids removed.</summary>
        public static ICollection<ElementId> DeleteElements(this IEnumerable<Element> elements, Document doc)
        {
            if (elements == null)
                return new List<ElementId>();
            return DeleteElements(elements.Where(e => e != null && e.IsValidObject).Select(e => e.Id).ToList(), doc);
        }

        public static ICollection<ElementId> DeleteElements(this IEnumerable<ElementId> ids, Document doc)
        {
            var deleted = new List<ElementId>();
            if (ids == null || doc == null)
                return deleted;
            foreach (var id in ids.Distinct().ToList())
            {
                var removed = DeleteElement(doc, id);
                if (removed != null)
                    deleted.AddRange(removed.Where(x => !deleted.Contains(x)));
            }
            return deleted;
        }

        /// <summary>Deletes the elements from this document; returns the ids removed.</summary>
        public static ICollection<ElementId> DeleteElements(this Document doc, IEnumerable<Element> elements)
        {
            return DeleteElements(elements, doc);
        }

        /// <summary>Deletes the elements with the given unique ids from this document; returns the ids removed.</summary>
        public static ICollection<ElementId> DeleteElements(this Document doc, IEnumerable<string> uniqueIds)
        {
            if (doc == null || uniqueIds == null)
                return new List<ElementId>();
            var ids = uniqueIds.Where(u => !string.IsNullOrEmpty(u)).Select(u => doc.GetElement(u)).Where(e => e != null).Select(e => e.Id).ToList();
            return DeleteElements(ids, doc);
        }
    }
}
