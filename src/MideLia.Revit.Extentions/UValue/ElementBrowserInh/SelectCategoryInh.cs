using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MideLia.Revit.Extentions.UValue.ElementBrowserInh
{
    /// <summary>
    /// The category collector of the element browser with the category fixed beforehand: when
    /// PredefinedCategory is set only the element types of that category are listed.
    /// </summary>
    public class SelectCategoryInh : SelectCategoryModify2
    {
        public SelectCategoryInh(UIApplication uiApp, List<Document> documents) : base(uiApp, documents)
        {
        }

        public BuiltInCategory? PredefinedCategory { get; set; }

        protected override bool IsWanted(Element elementType)
        {
            return PredefinedCategory == null || elementType.Category.Id.IntegerValue == (int)PredefinedCategory.Value;
        }
    }
}
