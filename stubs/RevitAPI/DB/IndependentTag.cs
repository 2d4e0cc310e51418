// Stands in for the host's API (Autodesk.Revit.DB.IndependentTag, TagMode, TagOrientation): a tag of an element in a
// view; its text is the tagged element's Mark, or its type name when the Mark is empty.
namespace Autodesk.Revit.DB
{
    public class IndependentTag : Element
    {
        private IndependentTag(Document document, ElementId ownerViewId, Reference reference)
            : base(document, BuiltInCategory.INVALID)
        {
            OwnerViewId = ownerViewId;
            TaggedReference = reference;
        }

        internal Reference TaggedReference { get; }

        public ElementId TaggedLocalElementId => TaggedReference.ElementId;

        public static IndependentTag Create(Document document, ElementId ownerDBViewId, Reference referenceToTag, bool addLeader,
            TagMode tagMode, TagOrientation tagOrientation, XYZ pnt)
        {
            if (!(document.GetElement(ownerDBViewId) is View))
            {
                throw new Exceptions.ArgumentException("The owner view is not a view of the document.");
            }
            if (document.GetElement(referenceToTag) == null)
            {
                throw new Exceptions.ArgumentException("The reference does not point to an element of the document.");
            }
            var tag = new IndependentTag(document, ownerDBViewId, referenceToTag);
            document.AddElement(tag);
            return tag;
        }
    }

    public enum TagMode
    {
        TM_ADDBY_CATEGORY = 0,
        TM_ADDBY_MULTICATEGORY = 1,
        TM_ADDBY_MATERIAL = 2,
    }

    public enum TagOrientation
    {
        Horizontal = 0,
        Vertical = 1,
        AnyModelDirection = 2,
    }
}
