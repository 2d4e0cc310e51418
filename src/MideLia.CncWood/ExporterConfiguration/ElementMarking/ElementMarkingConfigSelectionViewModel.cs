/*
 * Lets the user pick one marking configuration from a repository folder derived from the parent
 * export configuration, and records that choice as the repository's default. The constructor
 * builds the repository and calls Reload(false). Reload fills AvailableConfigurations, creates and
 * persists a predefined "Default Configuration" when the repository holds none, and selects the
 * stored default or else the first entry. Every non-null assignment to CurrentConfig writes its
 * name back through PersistCurrentConfig. The edit command opens the advanced configuration window
 * with filter lists chosen by the saw type, then calls Reload(true) so the list and selection
 * reflect what is now stored.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MideLia.CncWood.Commands;
using MideLia.ElementExtentions;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using MideLia.Revit.WPFStyles.Base;

namespace MideLia.CncWood.ExporterConfiguration.ElementMarking
{
    public class ElementMarkingConfigSelectionViewModel : ViewModelBaseWithUIValidation
    {
        #region Fields

        private DocumentContainer _docH;
        private ExportConfiguration _parentConfig;

        private MarkingConfigRepository _repository;

        private MarkingConfigVM _currentConfig;
        private ObservableCollection<MarkingConfigVM> _availableConfigurations;

        #endregion


        #region Bindable properties

        public ObservableCollection<MarkingConfigVM> AvailableConfigurations
        {
            get => _availableConfigurations;
            set => SetProperty(ref _availableConfigurations, value);
        }

        //текущая выбранная конфигурация маркировки
        public MarkingConfigVM CurrentConfig
        {
            // The getter falls back to the first available configuration when nothing is selected,
            // and returns null while the list is null or empty; this fallback assignment bypasses
            // the setter, so it is not persisted.
            get => _currentConfig ?? (_currentConfig = AvailableConfigurations?.FirstOrDefault());
            set
            {
                SetProperty(ref _currentConfig, value);
                if (_currentConfig != null)
                {
                    // Reload assigns CurrentConfig through this setter as well, so every load
                    // rewrites the stored default name too.
                    PersistCurrentConfig();
                }
            }
        }

        #endregion
        public RelayCommandWithRS EditConfigCommand { get; private set; }
        public ElementMarkingConfigSelectionViewModel(DocumentContainer docH, ExportConfiguration parentConfig)
        {
            _docH = docH;
            _parentConfig = parentConfig; 
            
            var path = MarkingConfigVM.GetPath(parentConfig.GetDirectoryByConfigName());
            _repository = new MarkingConfigRepository(path);
            Reload(false);

            EditConfigCommand = new RelayCommandWithRS(ExecuteEditConfigCommand, CanExecuteEditConfigCommand);
        }

        /// <summary>
        /// With reload true, the repository rereads its storage and GetDefaultConfig is also asked
        /// to reload; the constructor passes false to use what the repository already holds.
        /// </summary>
        private void Reload(bool reload)
        {
            AvailableConfigurations = null;
            if (reload)
            {
                _repository.ReLoad();
            }

            var configurations = _repository.GetConfigBaseInfo(false);
            // Emptiness is tested on the repository's Configurations, not on the returned list.
            // The created default is saved under the repository path and also added to the local
            // list, so it is selectable without a reload.
            if (!_repository.Configurations.Any())
            {
                //если ни одной конфигурации еще не создано, создаем первую из конфигурации по умолчанию
                var firstConfig = new MarkingConfigVM();
                firstConfig.IsPedefinedConfig = true;
                firstConfig.ConfigurationName = "Default Configuration";
                firstConfig.Persist("Default Configuration", _repository.Path);
                configurations.Add(firstConfig);
            }
            AvailableConfigurations = new ObservableCollection<MarkingConfigVM>(configurations);
            var current = _repository.GetDefaultConfig(reload)?.Item;
            // The stored default is matched by GUID; when there is no stored default or its GUID
            // is not in the list, the first entry is selected, or null if the list is empty.
            if (current != null && configurations.Any(mc => mc.GUID == current.GUID))
            {
                CurrentConfig = configurations.Find(mc => mc.GUID == current.GUID);
            }
            else
            {
                CurrentConfig = configurations.FirstOrDefault();
            }
        }
        /// <summary>
        /// Editing is allowed only while the form has no UI validation errors.
        /// </summary>
        private bool CanExecuteEditConfigCommand(object obj)
        {
            return !_uiErrors.Any();
        }

        private void ExecuteEditConfigCommand(object obj)
        {
            // Any exception here is swallowed; if it happens before Reload, the list and selection
            // stay as they were.
            try
            {
                var vm = new MarkingConfigTreeWindowVM(MarkingConfigVM.GetConfig()
                    , ElementMarkingConfigView.GetMarkingConfigUiSettings()
                    , null, null)
                {
                    //попытка передачи результатов остается лишь одна - вынужденная
                    RDOC = new MideLia.Revit.FramingExtensions4D.Forms.WPF_DOC_HACk()
                    {
                        ProjectDocument = _docH.Doc
                    }
                };
                //формирую списки доступных для фильтрации данных или фильтрацию по фрейму базовых элементов
                //или мульти-фрейму панельных элементов - зависит от типа пилы
                List<MideLia.Common.Filtering.Interfaces.IFilterBy<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>>
                 mainFilters = null;
                // CLT and multi-CLT saws get panel filters; every other saw type gets frame
                // element filters.
                if (Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.SAW_CLT
                    || Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.SAW_MULTI_CLT)
                {
                    mainFilters = FrameAnalyzerConfiguration.CollectFrameCltPanelsAvailableFilters(_docH, true);
                }
                else
                {
                    mainFilters = FrameAnalyzerConfiguration.CollectFrameElementAvailableFilters(_docH, true);
                }
                //а вот конфигурация обработки элементов всегда одна - для DETAILS
                List<MideLia.Common.Filtering.Interfaces.IFilterBy<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter, object>>
                 processingFilters = null;
                // Processing filters exist only for SAW_DETAIL; for every other saw type null is
                // passed on.
                if (Core.SawType == ElementExtentions.StorageClasses.CNC.DataClasses.CncType.SAW_DETAIL)
                {
                    processingFilters = FrameAnalyzerConfiguration.CollectFrameDetailsAvailableFilters(_docH);
                }
                MarkingConfigTMainWindowShower.ShowForm(CurrentComponent.Component.DisplayName + ". " + Ac.Mui.Localization.GetString("cAdvancedConfiguration")
                    , vm
                    , _docH, cEHelp.GetHelpURL()
                    , ElementMarkingConfigView.GetMarkingConfigUiSettings()
                    , _parentConfig.GetDirectoryByConfigName()
                    , mainFilters, processingFilters
                );
                // This runs only after ShowForm returns without throwing, and it rereads the
                // repository so configurations edited or added in the window appear here.
                Reload(true);
            }
            catch
            {
                // ignored
            }

        }      

        /// <summary>
        /// The default is recorded by name here, while Reload reads it back through
        /// GetDefaultConfig and matches it by GUID. A failed write is swallowed, so the selection
        /// still changes in the UI.
        /// </summary>
        private void PersistCurrentConfig()
        {
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = CurrentConfig.ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch { }
        }
    }
}
