using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.ElementUtils;

namespace MideLia.Revit.Extentions.UValue.ElementBrowserInh
{
    /// <summary>
    /// Collects, over the given documents (all open documents when none are given), the
    /// categories that have element types and the element types of those categories, for the
    /// element browser to list.
    /// </summary>
    public class SelectCategoryModify2
    {
        protected readonly List<Document> Documents;

        public SelectCategoryModify2(UIApplication uiApp, List<Document> documents)
        {
            Documents = documents ?? DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
        }

        public List<Category> Categories { get; private set; } = new List<Category>();

        /// <summary>
        /// The element types found by GetAllCategories.
        /// </summary>
        public List<Element> Elements { get; private set; } = new List<Element>();

        /// <summary>
        /// Fills Categories and Elements from the documents' element types that pass IsWanted.
        /// </summary>
        public void GetAllCategories()
        {
            Elements = Documents
                .SelectMany(doc => new FilteredElementCollector(doc).WhereElementIsElementType().ToElements())
                .Where(x => x.Category != null && IsWanted(x))
                .ToList();
            Categories = Elements.Select(x => x.Category).GroupBy(x => x.Id.IntegerValue).Select(x => x.First()).ToList();
        }

        /// <summary>
        /// Whether an element type is listed; every type with a category is.
        /// </summary>
        protected virtual bool IsWanted(Element elementType)
        {
            return true;
        }
    }
}
