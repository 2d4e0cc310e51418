/*
 * Opens the custom join settings window as a modal dialog. The base is given a fixed GUID, and
 * when it reports the window already open, nothing is built and null is returned. Otherwise the
 * form is set up in order: template dictionaries, a config manager on the active document, the
 * document holder, the layout, the bound current configuration, size, help link, localized title,
 * saved window settings and a closing handler. ShowDialog's result is then returned.
 */
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.CommonControls.UI;
using System;
using Autodesk.Revit.UI;
using MideLia.Common.UI;
using Ac.WpfControls;
using MideLia.Revit.FramingExtensions4D.Forms;
using MideLia.Utilities.AppDomainUtils;
using MideLia.ElementExtentions;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Properties;



namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class TMainWindow2CustomJoinVmShower : TMainWindow2Shower<CustomJoinVmTreeWindowVM>
    {
        public TMainWindow2CustomJoinVmShower() : base("5F473F2F-77D7-4059-ADA5-B4E045063A73")
        {
        }


        /// <summary>
        /// Shows the custom joins settings form
        /// </summary>
        /// <returns>dialog result, or null when the form is already opened</returns>
        public static bool? ShowForm(UIApplication uiApp)
        {
            TMainWindow2CustomJoinVmShower ggg = new TMainWindow2CustomJoinVmShower();

            if (!ggg.WasAlreadyOpened)
            {
                TreeConfigWindowHelper.SetTemplateDictionaries(ggg.Form);

                IntegerUpDown integerUpDown = new IntegerUpDown();
                // Must be set before BindCurrentConfig below, which takes its configuration from
                // this manager.
                ggg.ConfigManager = new CustomJoinVmConfigManager(ggg.Form, uiApp.ActiveUIDocument.Document, String.Empty);
                ggg.Form.DocHolder = new DocumentContainer(uiApp);

                // Zero width on the first grid column, together with the disabled splitter, keeps
                // that column collapsed.
                ggg.Form.grid.ColumnDefinitions[0].Width = new System.Windows.GridLength(0);
                ggg.Form.GridSplitter.IsEnabled = false;

                ggg.Form.BindCurrentConfig(ggg.ConfigManager.GetCurentConfigVM());
                // The fixed size is set before the saved window settings are applied, so any size
                // those settings apply wins.
                ggg.Form.Width = 750;
                ggg.Form.Height = 700;

                ggg.Form.HelpUrl = ConfigAppDomain.GetHelpUrl(GLOBAL_PARAMETERS.COMPANY_HELP_SETTINGS_VM);


                ggg.Form.Title = FramingLocalizationUtils.GetString(
                    "globalCaptionCustoJoinsForm",
                    "Set up Custom Joined Studs");


                ConfigurableWindowSettings cws = ConfigurableWindowSettings.Get("CustomFramingJoinWindowSettings.xml");
                // When no saved settings are found, the defaults set above stay.
                if (cws != null)
                {
                    cws.ApplySettings(ggg.Form);
                }

                ggg.Form.Closing += ConfigurableWindowSettings.formSheathingConfiguration_Closing;
                return ggg.Form.ShowDialog();
            }

            return null;
        }
    }
}
