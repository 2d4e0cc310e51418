// Stands in for the host's API (Autodesk.Revit.UI.UIApplication): the session's UI, its active document and ribbon.
using System;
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

        public ControlledApplication ControlledApplication => new ControlledApplication(Application);

        /// <summary>The UI document of the most recently opened document of the session.</summary>
        public UIDocument ActiveUIDocument
        {
            get
            {
                var document = Application.ActiveDocument;
                return document == null ? null : GetUIDocument(document, this);
            }
        }

        public IntPtr MainWindowHandle => IntPtr.Zero;

        internal Ribbon Ribbon => Ribbon.Of(Application);

        internal static UIDocument GetUIDocument(Document document, UIApplication application)
        {
            return UiDocuments.GetValue(document, d => new UIDocument(d, application));
        }

        public void CreateRibbonTab(string tabName) => Ribbon.CreateTab(tabName);

        public RibbonPanel CreateRibbonPanel(string panelName) => Ribbon.CreatePanel(Ribbon.AddInsTab, panelName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName) => Ribbon.CreatePanel(tabName, panelName);

        public List<RibbonPanel> GetRibbonPanels() => Ribbon.GetPanels(Ribbon.AddInsTab);

        public List<RibbonPanel> GetRibbonPanels(string tabName) => Ribbon.GetPanels(tabName);
    }
}
