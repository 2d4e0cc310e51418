using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// An element an OrientedBoundingBoxFromElements was built around, kept by id and unique id
    /// so it can be found (or deleted) again after the document changed.
    /// </summary>
    public class OrientedBoundingBoxMember
    {
        public OrientedBoundingBoxMember(Element element)
        {
            ElementId = element.Id;
            ElemenUid = element.UniqueId;
        }

        public ElementId ElementId { get; }

        /// <summary>
        /// The element's unique id (the name is spelled as its callers spell it).
        /// </summary>
        public string ElemenUid { get; }
    }
}
