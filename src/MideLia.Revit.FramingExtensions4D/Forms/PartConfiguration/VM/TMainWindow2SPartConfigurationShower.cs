/*
 * Opens the part configuration tree window as a modal dialog. ShowForm builds a shower keyed by a
 * fixed identifier string. When WasAlreadyOpened is true, it returns null without showing
 * anything. Otherwise it applies template dictionaries, chooses a config manager, binds the Revit
 * document and the current configuration, sets size, help link and title, links window settings to
 * a file, and returns the result of ShowDialog.
 */
using Ac.Mui;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.ElementExtentions;
using MideLia.Repository.Configuration;
using MideLia.Repository.Repositories.Implementations;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.SheetingDimensions;
using MideLia.SplitExtentions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using System.Windows;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class TMainWindow2SPartConfigurationShower : TMainWindow2Shower<PartConfigurationTreeWindowVM>
    {
        /// <summary>
        /// The doc argument is not used. The base receives the same key string that ShowForm uses.
        /// </summary>
        public TMainWindow2SPartConfigurationShower(Document doc)
            : base("E15FBE58-E4A4-471E-B4D3-7E87CDA0374A")
        {
        }

        public static bool? ShowForm(UIApplication uiApp, GenericRepository<PartConfigurationVM> repository = null,
            bool saveConfigToDiskOnOkClick = true)
        {
            // saveConfigToDiskOnOkClick is passed through to the shower.
            TMainWindow2Shower<PartConfigurationTreeWindowVM> sh = new TMainWindow2Shower<PartConfigurationTreeWindowVM>("E15FBE58-E4A4-471E-B4D3-7E87CDA0374A", saveConfigToDiskOnOkClick);
            if (!sh.WasAlreadyOpened)
            {
                TreeConfigWindowHelper.SetTemplateDictionaries(sh.Form);

                // A caller-supplied repository gets the single-configuration manager. Without one,
                // the shared part configuration repository is used with the standard manager.
                if (repository != null)
                {
                    sh.ConfigManager = new SinglePartConfigurationVmConfigManager(sh.Form, uiApp.ActiveUIDocument.Document, repository, "");
                }
                else
                {
                    repository = PartConfigurationVmRepository.GetRepository();
                    sh.ConfigManager = new PartConfigurationVmConfigManager(sh.Form, uiApp.ActiveUIDocument.Document, repository, "");
                }

                sh.Form.DocHolder = new DocumentContainer(uiApp);

                // Must follow the manager assignment, because the current configuration is read
                // from that manager.
                sh.Form.BindCurrentConfig(sh.ConfigManager.GetCurentConfigVM());

                sh.Form.Width = 1310;
                sh.Form.Height = 700;
                sh.Form.HelpUrl = Utilities.AppDomainUtils.ConfigAppDomain.GetHelpUrl();
                sh.Form.Title = Utilities.AppDomainUtils.ConfigAppDomain.GetComponentDisplayName() + ". " + Ac.Mui.Localization.GetString("globalCaptionPartSettingsForm");
                Common.UI.ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(sh.Form, "PartConfigutationWindowSettings.xml");

                // Yields the dialog's true, false or null result.
                return sh.Form.ShowDialog();
            }
            return null;

        }
    }
}
