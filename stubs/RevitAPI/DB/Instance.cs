// Stands in for the host's API (Autodesk.Revit.DB.Instance): an element placed with a transform.
namespace Autodesk.Revit.DB
{
    public abstract class Instance : Element
    {
        internal Instance(Document document, BuiltInCategory category)
            : base(document, category)
        {
        }

        public abstract Transform GetTransform();

        public Transform GetTotalTransform()
        {
            return GetTransform();
        }
    }
}
