using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace MideLia.ElementExtentions
{
    /// <summary>
    /// Holds the application a command runs in and gives the current project document, its
    /// UI document and its file location.
    /// </summary>
    public class DocumentContainer
    {
        public DocumentContainer(UIApplication uiApp)
        {
            UiApp = uiApp;
        }

        public DocumentContainer(UIDocument uiDoc)
        {
            UiApp = uiDoc?.Application;
            _uiDoc = uiDoc;
        }

        private readonly UIDocument _uiDoc;

        public UIApplication UiApp { get; }

        /// <summary>The active UI document (or the one given at construction).</summary>
        public UIDocument UiDoc => _uiDoc ?? UiApp?.ActiveUIDocument;

        /// <summary>The project document the user works in.</summary>
        public Document CurrentProjectDocument => UiDoc?.Document;

        /// <summary>Short name of CurrentProjectDocument.</summary>
        public Document Doc => CurrentProjectDocument;

        /// <summary>The folder of the project file; empty when the project was never saved.</summary>
        public string CurrentProjectDirectory
        {
            get
            {
                var path = CurrentProjectDocument?.PathName;
                if (string.IsNullOrEmpty(path))
                    return string.Empty;
                return Path.GetDirectoryName(path);
            }
        }

        /// <summary>The project file name without folder and extension; the title when never saved.</summary>
        public string CurrentProjectFileNameWithoutExtension
        {
            get
            {
                var doc = CurrentProjectDocument;
                if (doc == null)
                    return string.Empty;
                if (string.IsNullOrEmpty(doc.PathName))
                    return Path.GetFileNameWithoutExtension(doc.Title ?? string.Empty);
                return Path.GetFileNameWithoutExtension(doc.PathName);
            }
        }

        /// <summary>Regenerates the project document and refreshes the active view.</summary>
        public void RegenerateWithRefreshActiveView()
        {
            var doc = CurrentProjectDocument;
            if (doc == null)
                return;
            doc.Regenerate();
            UiDoc?.RefreshActiveView();
        }
    }
}
