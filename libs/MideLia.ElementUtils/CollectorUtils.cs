using Autodesk.Revit.DB;

namespace MideLia.ElementUtils
{
    /// <summary>Finding elements of a document.</summary>
    public static class CollectorUtils
    {
        /// <summary>The element with the given unique id, or null when there is none (or no id).</summary>
        public static Element GetElement(Document doc, string uniqueId)
        {
            if (doc == null || string.IsNullOrEmpty(uniqueId))
                return null;
            return doc.GetElement(uniqueId);
        }
    }
}
