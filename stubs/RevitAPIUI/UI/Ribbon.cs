// Stands in for the host's API: the ribbon of a session (tabs and their panels) behind UIApplication and
// UIControlledApplication.
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    internal class Ribbon
    {
        internal const string AddInsTab = "Add-Ins";

        private static readonly ConditionalWeakTable<Application, Ribbon> Ribbons = new ConditionalWeakTable<Application, Ribbon>();
        private readonly List<string> _tabs = new List<string> { AddInsTab };
        private readonly List<KeyValuePair<string, RibbonPanel>> _panels = new List<KeyValuePair<string, RibbonPanel>>();

        internal static Ribbon Of(Application application) => Ribbons.GetValue(application, a => new Ribbon());

        internal IList<string> TabNames => _tabs.ToList();

        internal void CreateTab(string tabName)
        {
            if (string.IsNullOrWhiteSpace(tabName))
            {
                throw new Exceptions.ArgumentException("The tab name is empty.");
            }
            if (_tabs.Contains(tabName))
            {
                throw new Exceptions.ArgumentException("The tab '" + tabName + "' already exists.");
            }
            // No cap on custom tabs here, unlike Revit, which throws once twenty custom tabs
            // exist.
            _tabs.Add(tabName);
        }

        internal RibbonPanel CreatePanel(string tabName, string panelName)
        {
            if (!_tabs.Contains(tabName))
            {
                throw new Exceptions.ArgumentException("The tab '" + tabName + "' does not exist.");
            }
            if (_panels.Any(p => p.Key == tabName && p.Value.Name == panelName))
            {
                throw new Exceptions.ArgumentException("The panel '" + panelName + "' already exists in tab '" + tabName + "'.");
            }
            var panel = new RibbonPanel(panelName);
            _panels.Add(new KeyValuePair<string, RibbonPanel>(tabName, panel));
            return panel;
        }

        internal List<RibbonPanel> GetPanels(string tabName)
        {
            return _panels.Where(p => p.Key == tabName).Select(p => p.Value).ToList();
        }
    }
}
