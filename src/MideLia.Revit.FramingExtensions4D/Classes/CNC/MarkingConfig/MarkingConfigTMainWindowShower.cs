using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Common.Filtering.Interfaces;
using MideLia.Common.Filtering.Model;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.ElementExtentions;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Shows the marking configuration editor (the configuration tree window) for one export
    /// configuration.
    /// </summary>
    public static class MarkingConfigTMainWindowShower
    {
        private const string WindowId = "6C0F3B2E-8D51-4A7C-9E43-2B1D7F5A9C60";

        /// <summary>
        /// Opens the editor modally on vm's configuration. When filters are offered (mainFilters
        /// for the frame members, processingFilters for the details) the editor is built with
        /// filter rows chosen from them. OK writes the configuration into the marking folder of
        /// configDirectory. Returns null without showing anything when the editor is already open,
        /// else the dialog result.
        /// </summary>
        public static bool? ShowForm(string caption, MarkingConfigTreeWindowVM vm, DocumentContainer docH, string helpUrl,
            MarkingConfigUISettings settings, string configDirectory,
            List<IFilterBy<Element, Parameter, object>> mainFilters,
            List<IFilterBy<Element, Parameter, object>> processingFilters)
        {
            var windowVm = vm;
            if (vm != null && (mainFilters != null || processingFilters != null))
            {
                windowVm = new MarkingConfigTreeWindowVM(
                    vm.SAS,
                    settings ?? new MarkingConfigUISettings(),
                    mainFilters == null ? null : new FilteringBy3ViewModel<Element, Parameter, object>(mainFilters),
                    processingFilters == null ? null : new FilteringBy3ViewModel<Element, Parameter, object>(processingFilters))
                {
                    RDOC = vm.RDOC
                };
            }

            var shower = new TMainWindow2Shower<MarkingConfigTreeWindowVM>(WindowId);
            if (shower.WasAlreadyOpened || windowVm == null)
            {
                return null;
            }

            TreeConfigWindowHelper.SetTemplateDictionaries(shower.Form);
            shower.ConfigManager = new MarkingConfigWindowConfigManager(windowVm, configDirectory);
            shower.Form.DocHolder = docH;
            shower.Form.BindCurrentConfig(shower.ConfigManager.GetCurentConfigVM());
            shower.Form.Title = caption;
            shower.Form.HelpUrl = helpUrl;
            return shower.Form.ShowDialog();
        }
    }
}
