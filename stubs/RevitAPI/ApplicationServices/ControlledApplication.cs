// Stands in for the host's API (Autodesk.Revit.ApplicationServices.ControlledApplication): the session as an external
// application sees it at start-up; the content library paths are a dictionary kept in memory.
using System.Collections.Generic;

namespace Autodesk.Revit.ApplicationServices
{
    public class ControlledApplication
    {
        private readonly Application _application;

        public ControlledApplication(Application application)
        {
            _application = application;
        }

        internal Application Application => _application;

        public LanguageType Language => _application.Language;

        public IDictionary<string, string> GetLibraryPaths()
        {
            return _application.GetLibraryPaths();
        }

        public void SetLibraryPaths(IDictionary<string, string> paths)
        {
            _application.SetLibraryPaths(paths);
        }
    }
}
