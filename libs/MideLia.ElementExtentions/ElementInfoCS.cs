using Autodesk.Revit.DB;

namespace MideLia.ElementExtentions
{
    /// <summary>Facts about an element's place in the model.</summary>
    public static class ElementInfoCS
    {
        /// <summary>
        /// The element that hosts this one: a family instance's host, or for a part the element
        /// it was made from; null when it has none.
        /// </summary>
        public static Element GetHostElement(this Element element)
        {
            var instance = element as FamilyInstance;
            if (instance != null)
                return instance.Host;
            var part = element as Part;
            if (part != null)
            {
                foreach (var linkId in part.GetSourceElementIds())
                {
                    var source = element.Document.GetElement(linkId.HostElementId);
                    if (source != null)
                        return source;
                }
            }
            return null;
        }
    }
}
