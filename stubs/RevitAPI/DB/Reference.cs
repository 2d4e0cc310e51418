// Stands in for the host's API (Autodesk.Revit.DB.Reference, ElementReferenceType): a pointer to an element or to a
// point on it.
namespace Autodesk.Revit.DB
{
    public class Reference
    {
        public Reference(Element element)
        {
            ElementId = element.Id;
            UniqueId = element.UniqueId;
        }

        internal Reference(Element element, ElementReferenceType referenceType, XYZ globalPoint)
            : this(element)
        {
            ElementReferenceType = referenceType;
            GlobalPoint = globalPoint;
        }

        internal string UniqueId { get; }

        /// <summary>Index of the referenced face in the element's solid; -1 for the element itself.</summary>
        internal int FaceIndex { get; set; } = -1;

        public ElementId ElementId { get; }

        public ElementReferenceType ElementReferenceType { get; } = ElementReferenceType.REFERENCE_TYPE_NONE;

        public XYZ GlobalPoint { get; internal set; }

        public string ConvertToStableRepresentation(Document document)
        {
            return FaceIndex < 0 ? UniqueId : UniqueId + ":" + FaceIndex + ":SURFACE";
        }
    }

    public enum ElementReferenceType
    {
        REFERENCE_TYPE_NONE = 0,
        REFERENCE_TYPE_LINEAR = 1,
        REFERENCE_TYPE_SURFACE = 2,
        REFERENCE_TYPE_FOREIGN = 3,
        REFERENCE_TYPE_INSTANCE = 4,
        REFERENCE_TYPE_CUT_EDGE = 5,
        REFERENCE_TYPE_MESH = 6,
    }
}
