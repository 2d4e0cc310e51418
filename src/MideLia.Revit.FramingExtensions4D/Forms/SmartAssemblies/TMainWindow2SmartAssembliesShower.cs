using Autodesk.Revit.UI;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.ElementExtentions;
using MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Shows the Smart Assemblies settings window on the saved settings; OK saves the chosen
    /// settings.
    /// </summary>
    public class TMainWindow2SmartAssembliesShower : TMainWindow2Shower<SmartAssembliesTreeWindowVM>
    {
        private const string WindowId = "0D6B7E41-3C2A-4F8E-9B15-7A4E2C9D8F31";

        public TMainWindow2SmartAssembliesShower() : base(WindowId)
        {
        }

        /// <summary>
        /// The dialog result, or null when the window is already open.
        /// </summary>
        public static bool? ShowForm(UIApplication uiApp)
        {
            var shower = new TMainWindow2SmartAssembliesShower();
            if (shower.WasAlreadyOpened)
            {
                return null;
            }
            TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);
            shower.ConfigManager = new SmartAssembliesConfigManager(shower.Form, uiApp.ActiveUIDocument.Document);
            shower.Form.DocHolder = new DocumentContainer(uiApp);
            shower.Form.BindCurrentConfig(shower.ConfigManager.GetCurentConfigVM());
            shower.Form.Title = "Smart Assemblies";
            return shower.Form.ShowDialog();
        }
    }
}
