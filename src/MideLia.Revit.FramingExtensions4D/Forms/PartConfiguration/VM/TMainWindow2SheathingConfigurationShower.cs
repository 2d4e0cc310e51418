/*
 * Opens the sheathing configuration tree window as a modal dialog. ShowForm creates a window
 * shower keyed by a fixed identifier string. If that shower reports the window was already opened,
 * ShowForm returns null without showing anything. Otherwise it chooses a configuration manager,
 * binds the current configuration, sets size, help link and title, applies any stored window
 * settings, and returns the ShowDialog result.
 */
using System.Windows;
using MideLia.CommonControls.UI.Buttons;
using MideLia.CommonControls.UI.TreeConfiguration;
using Autodesk.Revit.DB;
using MideLia.Repository.Configuration;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MideLia.ElementExtentions;
using MideLia.Revit.MenuBuilder.Forms;
using MideLia.Revit.WPFStyles.Classes;
using MideLia.Utilities.AppDomainUtils;
using MideLia.Common.UI;
using MideLia.Repository.Repositories.Implementations;
using Ac.Mui;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class TMainWindow2SheathingConfigurationShower
        : TMainWindow2Shower<SheathingConfigurationTreeWindowVM>
    {
        /// <summary>
        /// Passes the same window key that ShowForm uses.
        /// </summary>
        public TMainWindow2SheathingConfigurationShower(Document doc, string activateConfiguration = "") : base("885E2319-03C4-4244-A7D1-415637538664")
        {
        }

        public static bool? ShowForm(UIApplication uiApp,
            GenericRepository<SheathingConfigurationVM> repository = null,
            bool saveConfigToDiskOnOkClick = true)
        {
            TMainWindow2Shower<SheathingConfigurationTreeWindowVM> viewer = new TMainWindow2Shower<SheathingConfigurationTreeWindowVM>("885E2319-03C4-4244-A7D1-415637538664", saveConfigToDiskOnOkClick);
            // Callers must treat null as "not shown", which is separate from the true or false
            // that ShowDialog can return.
            if (!viewer.WasAlreadyOpened)
            {

                TreeConfigWindowHelper
                    .SetTemplateDictionaries(viewer.Form);

                // A supplied repository gets the single-repository manager. Otherwise the shared
                // sheathing repository is fetched and wrapped. Both paths need an active UI
                // document.
                if (repository != null)
                    viewer.ConfigManager = new SingleSheathingConfigurationVmConfigManager(viewer.Form, uiApp.ActiveUIDocument.Document, repository);
                else
                {
                    repository = SheathingSettingsConfigurationRepository.GetRepository();
                    viewer.ConfigManager = new SheathingConfigurationVmConfigManager(viewer.Form,
                        uiApp.ActiveUIDocument.Document, repository);
                }

                viewer.Form.DocHolder = new MideLia.ElementExtentions.DocumentContainer(uiApp);
                
                // Must run after ConfigManager is assigned, because the configuration to bind is
                // read from it.
                viewer.Form.BindCurrentConfig(viewer.ConfigManager.GetCurentConfigVM());

                viewer.Form.Width = 1310;
                viewer.Form.Height = 700;
                viewer.Form.HelpUrl = ConfigAppDomain
                    .GetHelpUrl(Classes.Utils.FramingHelpUrlCodes.FormSheathingConfiguration);
                viewer.Form.Title = ConfigAppDomain.GetComponentDisplayName() + ". " +
                                    Ac.Mui.Localization.GetString("cPartConfigurationForm");

                // Runs after the fixed 1310 by 700 size is set, so stored settings can replace it;
                // when Get returns null, the fixed size stays.
                ConfigurableWindowSettings settings = ConfigurableWindowSettings.Get("SheathingConfigutationWindowSettings.xml");
                settings?.ApplySettings(viewer.Form);
                viewer.Form.Closing += ConfigurableWindowSettings.formSheathingConfiguration_Closing;



                return viewer.Form.ShowDialog();
            }

            return null;
        }
    }

}
