using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MideLia.ElementUtils
{
    /// <summary>Showing elements to the user in the host's views.</summary>
    public static class ViewUtils
    {
        /// <summary>
        /// Selects the given elements and zooms the view to them, in the document of the first
        /// one. Elements of other documents and null entries are left out; nothing happens when
        /// none is left.
        /// </summary>
        public static void ShowAndSelectElements(List<Element> elements)
        {
            var document = elements?.FirstOrDefault(x => x != null)?.Document;
            if (document == null)
            {
                return;
            }

            var ids = elements
                .Where(x => x != null && x.Document == document)
                .Select(x => x.Id)
                .ToList();
            var uiDoc = new UIDocument(document);
            uiDoc.Selection.SetElementIds(ids);
            uiDoc.ShowElements(ids);
        }
    }
}
