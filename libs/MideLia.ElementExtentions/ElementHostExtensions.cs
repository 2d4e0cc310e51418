using Autodesk.Revit.DB;

namespace MideLia.ElementExtentions
{
    /// <summary>The host of an element, as an extension of the element.</summary>
    public static class ElementHostExtensions
    {
        /// <summary>
        /// The element that hosts this one (see ElementInfoCS.GetHostElement); null when it has none.
        /// </summary>
        public static Element GetHostElement(this Element element)
        {
            return ElementInfoCS.GetHostElement(element);
        }
    }
}
