// Stands in for the host's API (Autodesk.Revit.UI.UIDocument): a document as the UI shows it, with its selection and
// active view.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIDocument
    {
        public UIDocument(Document document)
            : this(document, new UIApplication(document.Application))
        {
        }

        internal UIDocument(Document document, UIApplication application)
        {
            Document = document;
            Application = application;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }

        public UIApplication Application { get; }

        public Selection.Selection Selection { get; }

        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = value;
        }

        public void RefreshActiveView()
        {
        }

        public void ShowElements(ICollection<ElementId> elementIds)
        {
        }
    }
}
