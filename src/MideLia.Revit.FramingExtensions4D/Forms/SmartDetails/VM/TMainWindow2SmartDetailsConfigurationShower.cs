using Autodesk.Revit.UI;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.ElementExtentions;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Repository;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    /// <summary>
    /// Shows the Smart Details configuration window: the saved configurations with the tree of
    /// face kinds and their priority tabs; OK saves the current configuration.
    /// </summary>
    public class TMainWindow2SmartDetailsConfigurationShower : TMainWindow2Shower<SmartDetailsTreeWindowVM>
    {
        public TMainWindow2SmartDetailsConfigurationShower() : base("0C3E6A2D-5B8F-4E71-9A64-2F1D8C7B5E90")
        {
        }

        /// <summary>
        /// Returns the dialog result, or null without showing anything when the window is already
        /// open.
        /// </summary>
        public static bool? ShowForm(UIApplication uiApp)
        {
            var sh = new TMainWindow2SmartDetailsConfigurationShower();
            if (sh.WasAlreadyOpened)
            {
                return null;
            }

            TreeConfigWindowHelper.SetTemplateDictionaries(sh.Form);
            sh.ConfigManager = new SmartDetailsConfigManager(sh.Form, uiApp.ActiveUIDocument.Document,
                SmartDetailsConfigurationRepository.GetRepository());
            sh.Form.DocHolder = new DocumentContainer(uiApp);
            sh.Form.BindCurrentConfig(sh.ConfigManager.GetCurentConfigVM());
            sh.Form.Width = 1000;
            sh.Form.Height = 700;
            sh.Form.HelpUrl = ConfigAppDomain.GetHelpUrl();
            sh.Form.Title = ConfigAppDomain.GetComponentDisplayName() + ". Smart Details Configuration";
            return sh.Form.ShowDialog();
        }
    }
}
