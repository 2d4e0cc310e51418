/*
 * Presents one row per given Revit element, pairing each element with an export configuration.
 * Nothing is loaded in the constructor; ViewLoaded builds a reader for the named configuration
 * parameter and loads export configurations from the active location, creating a predefined
 * default when none exist. It then chooses a fallback configuration and builds the rows. The
 * commands pass the selected rows' elements to ViewUtils.ShowAndSelectElements, or close with an
 * OK or cancel result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.BimCore.Models.Parameters;
using MideLia.CncWood.Commands;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.Common.ValueProviders.Implementations.ParameterValues.Integer;
using MideLia.Common.ValueProviders.Implementations.Parameters;
using MideLia.Common.ValueProviders.Implementations.ParameterValues.String;
using MideLia.ElementExtentions;
using MideLia.ElementUtils;
using MideLia.ExtensionMethods.List;
using MideLia.Repository.Common;
using MideLia.Revit.WPFStyles.Base;


namespace MideLia.CncWood.ExporterConfiguration.ExportConfigMapping
{
    public class ExportConfigMappingViewModel : ViewModelBaseWithUIValidation
    {
        private ObservableCollection<ExportConfigMappingEntryViewModel<Element>> _items;
        private  List<Element> _elements;
        private bool _anySelected;
        private object _selectedElement;

        private ParamInfo _configurationParameter;

        public ObservableCollection<ExportConfigMappingEntryViewModel<Element>> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public bool AnySelected
        {
            get => _anySelected;
            set => SetProperty(ref _anySelected, value);
        }

        public object SelectedElement
        {
            get => _selectedElement;
            set
            {
                SetProperty(ref _selectedElement, value);
                // AnySelected follows SelectedElement and is what enables the highlight command.
                AnySelected = value != null;
            }
        }

        public RelayCommandWithRS HighlightElementsCommand { get; private set; }
        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommandWithRS CloseCommand { get; private set; }

        private DocumentContainer _docH;
        private string _cncExportConfigurationParameterName;
        public ExportConfigMappingViewModel(DocumentContainer docH, List<Element> elements, string cncExportConfigurationParameterName)
        {
            _docH = docH;
            _elements = elements;
            _cncExportConfigurationParameterName = cncExportConfigurationParameterName;
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
            HighlightElementsCommand = new RelayCommandWithRS(ExecuteHighlightElementsCommand, CanExecuteHighlightElementsCommand);

        }

        public override void ViewLoaded()
        {
            // The provider reads the element's value of the parameter whose name was passed to the
            // constructor, as a string; this value is later compared with configuration names.
            _configurationParameter = new ParamInfo()
            {
                ParameterProvider = new StringByParamValueProvider(new ParameterInstanceOrTypeByParameterNameProviderAndSharedOrNot(_cncExportConfigurationParameterName, true))
            };
            var repo = new ExportConfigRepository(Core.GetActiveConfigurationsLocation());
            var configs = repo.GetConfigBaseInfo(false);
            // If Configurations is null, the comparison is false and no default configuration is
            // created.
            if (repo.Configurations?.Count() == 0)
            {
                //если ни одной конфигурации еще не создано, создаем первую из конфигурации по умолчанию
                var firstConfig = new ExportConfiguration();
                firstConfig.IsPredefinedConfig = true;
                firstConfig.ConfigurationName = "Default Configuration";
                // Unlike the marking repository, the default is persisted by name only, with no
                // path argument.
                firstConfig.Persist("Default Configuration");
                configs.Add(firstConfig);
            }
            // The fallback starts as the first configuration and is replaced by the repository
            // default when its GUID is in the list; with an empty list it stays null.
            var exportConfigMappingEntryVM = configs.FirstOrDefault();
            var defaultConfigUi = repo.GetDefaultConfig();
            var defaultConfig = defaultConfigUi?.Item;
            if (defaultConfig != null)
            {
                if (configs.Any(x => x.GUID == defaultConfig.GUID))
                {
                    exportConfigMappingEntryVM = configs.Find(x => x.GUID == defaultConfig.GUID);
                }
            }

            var items = new List<ExportConfigMappingEntryViewModel<Element>>();
            foreach (var element in _elements)
            {
                // An element starts with the configuration its configuration parameter names, else
                // with the default one; each entry receives the same configs list instance.
                var named = configs.Find(x => x.ConfigurationName == _configurationParameter.ParameterProvider.Provide(element));
                items.Add(new ExportConfigMappingEntryViewModel<Element>(null, element, configs, named ?? exportConfigMappingEntryVM, _configurationParameter));
            }

            Items = new ObservableCollection<ExportConfigMappingEntryViewModel<Element>>(items);
        }
        /// <summary>
        /// Any exception while checking disables the command instead of propagating.
        /// </summary>
        private bool CanExecuteHighlightElementsCommand(object obj)
        {
            try
            {
                return !_uiErrors.Any() && AnySelected;
            }
            catch
            {
                // ignored
            }

            return false;
        }

        private void ExecuteHighlightElementsCommand(object obj)
        {
            try
            {
                // This uses each row's IsSelected flag, not SelectedElement, so every checked row
                // is included; the active view is then regenerated.
                ViewUtils.ShowAndSelectElements(Items.Where(x => x.IsSelected).Select(x => x.E).ToList());
                _docH.RegenerateWithRefreshActiveView();
            }
            catch
            {
                // ignored
            }

        }

        private bool CanExecuteOkCommand(object obj)
        {
            return !_uiErrors.Any();
        }

        private void ExecuteOkCommand(object obj)
        {
            // Only the OK path sets VmResult; Close leaves it unchanged and passes false.
            VmResult = ViewModelResult.OK;
            CloseView(true);
        }

        private void ExecuteCloseCommand(object obj)
        {
            CloseView(false);
        }
    }
}
