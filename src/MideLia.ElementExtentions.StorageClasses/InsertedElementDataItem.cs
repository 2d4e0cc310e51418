using Autodesk.Revit.DB;

namespace MideLia.ElementExtentions.StorageClasses
{
    /// <summary>
    /// One pair kept by InsertedElementData: the element something was inserted for, and the
    /// element that was inserted.
    /// </summary>
    public class InsertedElementDataItem
    {
        public Element RelatedElement { get; set; }

        public Element InsertedElement { get; set; }
    }
}
