using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MideLia.ElementUtils
{
    /// <summary>Brings a document's geometry up to date after changes.</summary>
    public static class DocumentRefreshUtils
    {
        /// <summary>
        /// Regenerates the document so locations, geometry and joins reflect the changes made so
        /// far. A document that is read-only (no open transaction) is left as it is.
        /// </summary>
        public static void RegenerateDocument(this Document doc)
        {
            if (doc == null || doc.IsReadOnly || !doc.IsModifiable)
                return;
            doc.Regenerate();
        }

        /// <summary>
        /// Regenerates the document (see RegenerateDocument) and redraws the active view.
        /// </summary>
        public static void RegenerateWithRefreshActiveView(this UIDocument uiDoc)
        {
            if (uiDoc == null)
                return;
            uiDoc.Document.RegenerateDocument();
            uiDoc.RefreshActiveView();
        }
    }
}
