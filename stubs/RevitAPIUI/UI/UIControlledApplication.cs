// Stands in for the host's API (Autodesk.Revit.UI.UIControlledApplication): what an external application gets at
// start-up; its ribbon calls record tabs, panels and buttons so they can be listed.
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        public UIControlledApplication(ControlledApplication controlledApplication)
        {
            ControlledApplication = controlledApplication ?? throw new Exceptions.ArgumentNullException(nameof(controlledApplication));
        }

        public ControlledApplication ControlledApplication { get; }

        internal Ribbon Ribbon => Ribbon.Of(ControlledApplication.Application);

        /// <summary>The tabs created so far, in order (the stand-in's listing of the recorded ribbon).</summary>
        public IList<string> RibbonTabNames => Ribbon.TabNames;

        public void CreateRibbonTab(string tabName) => Ribbon.CreateTab(tabName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName) => Ribbon.CreatePanel(tabName, panelName);

        public List<RibbonPanel> GetRibbonPanels(string tabName) => Ribbon.GetPanels(tabName);
    }
}
