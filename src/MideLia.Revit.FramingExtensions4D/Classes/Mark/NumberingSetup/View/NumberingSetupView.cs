/*
 * Opens the numbering setup dialog for the active document. ShowForm applies the template
 * dictionaries and attaches a NumberingSetupConfigurationManager and a DocumentContainer. It then
 * hides the tree view, binds the manager's current configuration, sets the size, help link and
 * title, and binds window settings to NumberingSetupWindowSettings.xml. Finally it shows the
 * window modally and returns the dialog result. On any exception the error is shown,
 * WasAlreadyOpened is reset and null is returned.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.Common.UI;
using MideLia.ElementExtentions;
using MideLia.Utilities.AppDomainUtils;
using AppDomainUtils = MideLia.Utilities.AppDomainUtils;
using Autodesk.Revit.UI;
using Ac.Gui.Forms;


namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupView : TMainWindow2Shower<NumberingSetupTreeWindowVm>
    {
        public NumberingSetupView() : base("B6B08A2C-1B28-4F72-875B-40965A8DE127")
        {

        }

        public static bool? ShowForm(UIApplication uiApp, string caption)
        {
            var tMainWindow2Shower = new TMainWindow2Shower<NumberingSetupTreeWindowVm>("B6B08A2C-1B28-4F72-875B-40965A8DE127");
            try
            {
                TreeConfigWindowHelper.SetTemplateDictionaries(tMainWindow2Shower.Form);


                tMainWindow2Shower.ConfigManager =
                      new NumberingSetupConfigurationManager(tMainWindow2Shower.Form, uiApp.ActiveUIDocument.Document);
                tMainWindow2Shower.Form.DocHolder =
                new DocumentContainer(uiApp);

                tMainWindow2Shower.HideTreeView();
                
                // Must come after the manager is assigned, since the current configuration's view
                // model comes from it.
                tMainWindow2Shower.Form.BindCurrentConfig(tMainWindow2Shower.ConfigManager.GetCurentConfigVM());


                tMainWindow2Shower.Form.Width = 780;
                tMainWindow2Shower.Form.Height = 765;
                tMainWindow2Shower.Form.HelpUrl = AppDomainUtils.ConfigAppDomain.GetHelpUrl(string.Empty);
                tMainWindow2Shower.Form.Title = caption;

                // Every list selection change switches the tab control to index 2, and any error
                // while doing so is ignored.
                tMainWindow2Shower.Form.listBox.SelectionChanged += (sender, args) =>
                {
                    try
                    {
                        tMainWindow2Shower.Form.tc.SelectedIndex = 2;
                    }
                    catch
                    {
                    }
                    
                };

                ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(tMainWindow2Shower.Form, "NumberingSetupWindowSettings.xml");

                return tMainWindow2Shower.Form.ShowDialog();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Show(ex);
                tMainWindow2Shower.WasAlreadyOpened = false;
            }
            return null;
        }


    }
}
