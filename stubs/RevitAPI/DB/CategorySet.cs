// Stands in for the host's API (Autodesk.Revit.DB.CategorySet): a set of categories.
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Enumerates as IEnumerable&lt;Category&gt; here, so LINQ works without Cast, unlike Revit's
    /// non-generic CategorySet.
    /// </summary>
    public class CategorySet : IEnumerable<Category>
    {
        private readonly List<Category> _items = new List<Category>();

        public bool Insert(Category category)
        {
            if (Contains(category))
            {
                return false;
            }
            _items.Add(category);
            return true;
        }

        public bool Contains(Category category) => _items.Exists(c => c.Id == category.Id);

        public IEnumerator<Category> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
