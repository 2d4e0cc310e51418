// Stands in for the host's API (Autodesk.Revit.DB.Categories, Settings): the categories of a document.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class Categories : IEnumerable<Category>
    {
        private readonly Dictionary<BuiltInCategory, Category> _items = new Dictionary<BuiltInCategory, Category>();

        internal Categories()
        {
            // The set is built from the enum alone: one category per member except INVALID, so it
            // holds far fewer categories than a Revit document.
            foreach (BuiltInCategory value in Enum.GetValues(typeof(BuiltInCategory)))
            {
                if (value != BuiltInCategory.INVALID)
                {
                    _items[value] = new Category(value);
                }
            }
        }

        public Category this[BuiltInCategory categoryId] => _items.TryGetValue(categoryId, out var category) ? category : null;

        public IEnumerator<Category> GetEnumerator() => _items.Values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Settings
    {
        internal Settings()
        {
        }

        public Categories Categories { get; } = new Categories();
    }
}
