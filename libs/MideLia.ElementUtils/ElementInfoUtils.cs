using Autodesk.Revit.DB;

namespace MideLia.ElementUtils
{
    /// <summary>What an element is joined with.</summary>
    public static class ElementInfoUtils
    {
        /// <summary>The members coping the instance (empty when none).</summary>
        public static ElementSet GetCopings(FamilyInstance instance)
        {
            var copings = new ElementSet();
            foreach (ElementId id in instance.GetCopingIds())
            {
                Element element = instance.Document.GetElement(id);
                if (element != null)
                {
                    copings.Insert(element);
                }
            }
            return copings;
        }
    }
}
