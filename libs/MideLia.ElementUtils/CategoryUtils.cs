/*
 * Tells whether a category is the structural foundation category by comparing its id with the
 * built-in category's value.
 */
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils
{
    public static class CategoryUtils
    {
        /// <summary>True for the structural foundation category.</summary>
        public static bool IsFoundation(this Category category)
        {
            // A null category yields false rather than throwing.
            return category != null && category.Id.IntegerValue == (int)BuiltInCategory.OST_StructuralFoundation;
        }
    }
}
