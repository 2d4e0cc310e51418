using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    /// <summary>
    /// An element as view data keeps it: by its unique id, which survives saving and reopening
    /// the document, so it can be found again later.
    /// </summary>
    public class PersistableElement
    {
        /// <summary>
        /// For the XML serializer.
        /// </summary>
        public PersistableElement()
        {
        }

        public PersistableElement(Element element)
        {
            UniqueId = element?.UniqueId ?? "";
        }

        public string UniqueId { get; set; } = "";

        /// <summary>
        /// The element in doc, or null when it was deleted.
        /// </summary>
        public Element GetElement(Document doc)
        {
            return doc == null || string.IsNullOrEmpty(UniqueId) ? null : doc.GetElement(UniqueId);
        }
    }
}
