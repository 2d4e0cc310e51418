// Stands in for the host's API (Autodesk.Revit.UI.ExternalCommandData): what the host hands a command.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; set; }
    }
}
