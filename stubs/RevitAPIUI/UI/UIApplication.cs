// Stands in for the host's API (Autodesk.Revit.UI.UIApplication): the session's UI and its active document.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIApplication
    {
        private static readonly ConditionalWeakTable<Document, UIDocument> UiDocuments = new ConditionalWeakTable<Document, UIDocument>();

        public UIApplication(Application application)
        {
            Application = application ?? throw new Exceptions.ArgumentNullException(nameof(application));
        }

        public Application Application { get; }

        /// <summary>The UI document of the most recently opened document of the session.</summary>
        public UIDocument ActiveUIDocument
        {
            get
            {
                var document = Application.ActiveDocument;
                return document == null ? null : GetUIDocument(document, this);
            }
        }

        internal static UIDocument GetUIDocument(Document document, UIApplication application)
        {
            return UiDocuments.GetValue(document, d => new UIDocument(d, application));
        }
    }
}
