/*
 * The view model drives a configuration picker window. It lazily loads measure configurations from
 * a repository into an observable collection, picks an initial one, and binds a combo box and six
 * buttons once the view has loaded. Changing the selection first writes the tree's current rule
 * order into the outgoing configuration's model, then publishes the new selection through the
 * event aggregator. Commands save, rename, delete, duplicate and create configurations through the
 * repository. Swapping the repository clears the cached list, so the next read reloads it and
 * selects an initial configuration again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using MideLia.CollectionExtensions;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Repository.Repositories.Interfaces;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.CommonControls.UI.TreeConfiguration.Classes;
using MideLia.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using MideLia.Revit.FramingDimensioning.Common.Factories;
using MideLia.Revit.FramingDimensioning.Common.Providers;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.MessageViewModels;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views.MessageView;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers;
using MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using MideLia.Revit.WPFStyles.Base;
using Prism.Events;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels
{
    public class TreeConfigurationSelectionViewModel
        : ViewModelFirstBase<TreeConfigMainWindow>
    {
        /// <summary>
        /// Replaced by ChangeRepository; every command and the lazy load go through whichever
        /// repository is current.
        /// </summary>
        private IRepository<MeasureConfiguration> _measureConfigRepository;
        private IEventAggregator _eventAggregator;

        /// <summary>
        /// Its TreeNodes are the source of the rule order written back into the selected
        /// configuration's model.
        /// </summary>
        private TreeViewModel _treeViewModel;
        /// <summary>
        /// Consulted only when the list is (re)loaded, to choose the first selection.
        /// </summary>
        private ICollectionItemProvider<MeasureConfigurationWrapper>
            _initialConfigProvider;

        /// <summary>
        /// Read directly by the rule-order save so that the very first selection, made while this
        /// is still null, writes nothing.
        /// </summary>
        private MeasureConfigurationWrapper _selectedMeasureConfiguration;
        /// <summary>
        /// Null means not loaded yet; GetConfigurations fills it on demand.
        /// </summary>
        private ObservableCollection<MeasureConfigurationWrapper> 
            _measureConfigurations;

        private IFactory<MeasureConfiguration, string> 
            _measureConfigurationFactory;

        /// <summary>
        /// Passed to every wrapper this class creates.
        /// </summary>
        private bool _displayFullTextNoteSetting;

        public TreeConfigurationSelectionViewModel(
            TreeConfigMainWindow view,
            TreeViewModel treeViewModel,
            ConfigurationSettingsMainViewModel
                configurationSettingsMainViewModel,
            IRepository<MeasureConfiguration> measureConfigRepository,
            ICollectionItemProvider<MeasureConfigurationWrapper>
                initialConfigProvider,
            IFactory<MeasureConfiguration, string> 
                measureConfigurationFactory,
            IEventAggregator eventAggregator,
            bool displayFullTextNoteSetting)
            :base(view)
        {
            _displayFullTextNoteSetting = displayFullTextNoteSetting;
            _measureConfigRepository = measureConfigRepository;
            _initialConfigProvider = initialConfigProvider;
            _eventAggregator = eventAggregator;
            _treeViewModel = treeViewModel;
            _measureConfigurationFactory = measureConfigurationFactory;
            ConfigurationSettingsMainViewModel = 
                configurationSettingsMainViewModel;

            // Runs last because the handlers, commands and view setup use the fields assigned
            // above.
            Initialize();
        }

        public MeasureConfigurationWrapper SelectedMeasureConfiguration
        {
            get
            {
                return _selectedMeasureConfiguration;
            }
            set
            {
                // Saves the tree order into the configuration being left; without it, reordering
                // done in the tree would be lost on switching. There is no equality check, so
                // assigning the same value still saves and raises the change.
                SaveSelecteConfigMeasureRuleOrder();

                _selectedMeasureConfiguration = value;
                // The handler added in InitializeHanlders turns this notification into a
                // MeasureConfigurationChangeEvent publish.
                OnPropertyChanged(nameof(SelectedMeasureConfiguration));
            }
        }

        public ObservableCollection<MeasureConfigurationWrapper>
            MeasureConfigurations
        {
            // The first read loads from the repository, may save a default configuration and sets
            // the initial selection; later reads return the cached collection.
            get { return GetConfigurations(); }
        }

        public ConfigurationSettingsMainViewModel 
            ConfigurationSettingsMainViewModel { get; private set; }

        public void ChangeRepository(IRepository<MeasureConfiguration>
            measureConfigRepository)
        {
            _measureConfigRepository = measureConfigRepository;
            
            // The notification makes the bound combo box read the property again, which reloads
            // from the new repository, reselects and attaches a fresh CollectionChanged handler.
            _measureConfigurations = null;
            OnPropertyChanged(nameof(MeasureConfigurations));
        }

        public void ChangeInitialConfigProvider(
            ICollectionItemProvider<MeasureConfigurationWrapper>
            initialConfigProvider)
        {
            // Takes effect only on the next reload, for example after ChangeRepository.
            _initialConfigProvider = initialConfigProvider;
        }

        public RelayCommand SaveConfigCommand { get; private set; }

        public RelayCommand SaveAsConfigCommand { get; private set; }

        public RelayCommand DeleteConfigCommand { get; private set; }

        public RelayCommand RenameConfigCommand { get; private set; }

        public RelayCommand CreateNewConfigCommand { get; private set; }

        public RelayCommand OpenConfigSettingsCommand { get; private set; }

        private void ExecuteSaveConfigCommand(object obj)
        {
            // Copies the tree order first so the saved model matches what the tree shows.
            SaveSelecteConfigMeasureRuleOrder();
            
            _measureConfigRepository.Save(SelectedMeasureConfiguration.Model);
        }

        private void ExecuteRenameConfigCommand(object obj)
        {
            var viewModel =
                new GetValueViewModel(_selectedMeasureConfiguration.Name);

            var view = new GetValueView(viewModel,
                        new ViewPositionInitializer());

            var dialogResult = (bool)view.ShowDialog();

            if (dialogResult)
            {
                // The entry under the old name is deleted before Name is set from the dialog, then
                // the model is saved again.
                _measureConfigRepository.Delete(
                    SelectedMeasureConfiguration.Model.Name);

                SelectedMeasureConfiguration.Name = viewModel.Value;

                _measureConfigRepository.Save(
                    SelectedMeasureConfiguration.Model);
            }
        }

        private void ExecuteDeleteConfigCommand(object obj)
        {
            // Removed from both the repository and the collection; the collection change
            // re-evaluates whether Delete is enabled.
            _measureConfigRepository.Delete(
                SelectedMeasureConfiguration.Model.Name);
            MeasureConfigurations.Remove(SelectedMeasureConfiguration);

            // The setter first writes the tree order into the removed wrapper's model, then
            // publishes the new first item.
            SelectedMeasureConfiguration = MeasureConfigurations
                .FirstOrDefault();
        }

        private bool CanExecuteDeleteConfigCommand(object obj)
        {
            // Delete is disabled when only one configuration remains, so this command never
            // empties the list.
            return MeasureConfigurations.Count > 1;
        }

        private void ExecuteSaveAsConfigCommand(object obj)
        {
            var viewModel =
                new GetValueViewModel(_selectedMeasureConfiguration.Name);

            var view = new GetValueView(viewModel,
                        new ViewPositionInitializer());

            var dialogResult = (bool)view.ShowDialog();

            if (!dialogResult)
            {
                return;
            }

            // Builds a new configuration from the factory under the entered name, carrying over
            // the source's settings and matching rules.
            var duplicatedConfig = Duplicate(
                SelectedMeasureConfiguration.Model,
                                                viewModel.Value);

            SaveConfigAsNew(duplicatedConfig, viewModel.Value);

            // The saved configuration is read back from the repository by name and handed to
            // AddNewConfig through Do, which also selects it.
            LoadNewMeasureConfiguration(viewModel.Value);
        }

        private void ExecuteCreateNewConfigCommand(object obj)
        {
            // Built with an empty name and renamed to a unique one on the next line.
            var measureConfig = _measureConfigurationFactory.Create(string.Empty);

            // With "New Config" and "New Config (1)" already present, the result is "New Config
            // (2)".
            measureConfig.Name = GetNonExestingName("New Config",
                MeasureConfigurations.Select(c => c.Name));

            SaveConfigAsNew(measureConfig, measureConfig.Name);

            // Adding also selects the new configuration and publishes the change.
            AddNewConfig(measureConfig);
        }

        private void ExecuteOpenConfigSettingsCommand(object obj)
        {
            // Modal; the dialog works on the same settings view model passed to the constructor.
            var view = new ConfigurationSettingsMainView(
                ConfigurationSettingsMainViewModel,
                                        new ViewPositionInitializer());

            view.ShowDialog();
        }

        private void LoadNewMeasureConfiguration(string configurationName)
        {
            var measureConfig = _measureConfigRepository
                .Get(configurationName);

            measureConfig.Do(config =>
            {
                AddNewConfig(config);
            });
        }

        private void SaveConfigAsNew(MeasureConfiguration measureConfig,
            string newName)
        {
            //Save current config to return latter
            var currentConfigName = SelectedMeasureConfiguration.Name;
            // For the duration of the save, the selected model carries the new name and a fresh
            // Guid; both are restored afterwards, so the selected configuration is unchanged once
            // this returns.
            var currentId = SelectedMeasureConfiguration.Model.ID;

            SelectedMeasureConfiguration.Model.Name = newName;
            SelectedMeasureConfiguration.Model.ID = Guid.NewGuid();

            _measureConfigRepository.Save(measureConfig);

            SelectedMeasureConfiguration.Model.Name = currentConfigName;
            SelectedMeasureConfiguration.Model.ID = currentId;
        }

        private ObservableCollection<MeasureConfigurationWrapper> GetConfigurations()
        {
            if (_measureConfigurations == null)
            {
                LoadConfigurations();
                SelectInitialConfigration();
                
                // Attached once per created collection, because a reload replaces the collection.
                _measureConfigurations.CollectionChanged += (s, e) =>
                {
                    //Update Delete Button
                    DeleteConfigCommand.OnCanExecuteChanged();
                };
            }

            return _measureConfigurations;
        }

        private void LoadConfigurations()
        {
            // Each stored configuration is wrapped with the same full-text-note setting.
            _measureConfigurations = new ObservableCollection<MeasureConfigurationWrapper>
                    (_measureConfigRepository.Get()
                        .Select(m => new MeasureConfigurationWrapper(m, _displayFullTextNoteSetting)));

            // Reading MeasureConfigurations here re-enters GetConfigurations, which returns the
            // field just assigned instead of loading again.
            if (MeasureConfigurations.Count == 0)
            {
                // An empty repository gets a saved "Default Configuration", so the list always has
                // at least one item after loading.
                _measureConfigurations.Add(new MeasureConfigurationWrapper
                    (_measureConfigurationFactory.Create("Default Configuration"), _displayFullTextNoteSetting));

                _measureConfigRepository.Save(MeasureConfigurations[0].Model);
            }
        }

        private void SelectInitialConfigration()
        {
            // The provider gets the whole loaded collection; a null result falls back to the first
            // item.
            var initialConfig = _initialConfigProvider
                .Provide(MeasureConfigurations);

            // Goes through the setter, so a selection kept from before a repository change gets
            // the tree order first, and the new selection is published.
            SelectedMeasureConfiguration = initialConfig
                ?? MeasureConfigurations.FirstOrDefault();
        }

        private void SaveSelecteConfigMeasureRuleOrder()
        {
            // An empty tree leaves the stored rules untouched rather than replacing them with an
            // empty list.
            if (_treeViewModel.TreeNodeViewModel.TreeNodes.Count == 0)
                return;

            if (_selectedMeasureConfiguration == null)
            {
                return;
            }

            // Rules are replaced in tree-node order, so the tree's order becomes the
            // configuration's rule order; each node's Data is cast through object to
            // MeasureRuleWrapper.
            SelectedMeasureConfiguration.Model.Rules =
                _treeViewModel.TreeNodeViewModel.TreeNodes
                    .Select(d => ((MeasureRuleWrapper)(object)d.Data).Model)
                    .ToList();
        }

        private void AddNewConfig(MeasureConfiguration config)
        {
            MeasureConfigurations.Add(new MeasureConfigurationWrapper(config, _displayFullTextNoteSetting));

            // Last is the wrapper added just above.
            SelectedMeasureConfiguration = MeasureConfigurations.Last();
        }

        private string GetNonExestingName(string initialName,
            IEnumerable<string> availableNames)
        {
            // Only the names passed in are checked, so uniqueness is against the loaded list.
            var availableNamesHashSet = availableNames.ToHashSetExt();
            var currentName = initialName;
            var i = 1;
            // The counter only grows, and the set is finite, so a free name is always found.
            while (availableNamesHashSet.Contains(currentName))
            {
                currentName = initialName + $" ({i++})";
            }

            return currentName;
        }

        /// <summary>
        /// Starts from the factory's default rules for the new name and keeps those matching a
        /// source rule, in the source's order, with the source's details written onto them.
        /// </summary>
        private MeasureConfiguration Duplicate(
            MeasureConfiguration configToCopy,
            string configName)
        {
            var duplicatedConfig =
                _measureConfigurationFactory.Create(configName);

            duplicatedConfig.Name = configName;
            duplicatedConfig.Settings = configToCopy.Settings;

            // Rules are keyed by Category, or by GroupId when Category is -1. A rule with Category
            // -1 and GroupId 7 gets key 7; one with Category 3 gets key 3.
            var rulesDictionary = duplicatedConfig.Rules
                .GroupBy(x => x.Category == -1 ?
                    x.GroupId : x.Category)
                .ToDictionary(r => r.Key, r => r.ToList());

            duplicatedConfig.Rules = new List<MeasureRule>();
            
            foreach (var rule in configToCopy.Rules)
            {
                //Find measure rule based on it's ID and Category
                var id = rule.Category == -1 ?
                    rule.GroupId : rule.Category;

                // Source rules with no factory rule under the same key are dropped.
                if (!rulesDictionary.TryGetValue(id, out var rulesFromDictionary))
                    continue;

                MeasureRule duplicateRule;
                // A single candidate is taken and its key removed, so a later source rule with
                // that key is skipped; with several candidates the match is by Name and the list
                // stays, so a candidate can be matched again.
                if (rulesFromDictionary.Count == 1)
                {
                    duplicateRule = rulesFromDictionary[0];
                    rulesDictionary.Remove(id);
                }
                else
                {
                    duplicateRule = rulesFromDictionary.Find(x => x.Name == rule.Name);

                    if (duplicateRule == null)
                        continue;
                }

                //Update Measure rule as category, details will most probabaly will stay the same
                duplicateRule.Category = rule.Category;
                duplicateRule.CommonDetails = rule.CommonDetails;
                duplicateRule.GroupId = rule.GroupId;
                duplicateRule.IsPointBased = rule.IsPointBased;
                duplicateRule.MeasureDetails = rule.MeasureDetails;

                duplicatedConfig.Rules.Add(duplicateRule);
            }

            return duplicatedConfig;
        }

        private void Initialize()
        {
            // Commands must exist before SetCommands runs on Loaded, and the handler before the
            // first selection is published.
            InitializeHanlders();
            InitializeCommands();
            SubscribeEvents();
            InitializeView();
        }

        private void InitializeHanlders()
        {
            // Publishes only non-null selections.
            PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(SelectedMeasureConfiguration))
                {
                    if (SelectedMeasureConfiguration != null)
                    {
                        _eventAggregator.GetEvent<MeasureConfigurationChangeEvent>()
                            .Publish(SelectedMeasureConfiguration);
                    }
                }
            };
        }

        private void InitializeCommands()
        {
            SaveConfigCommand = new RelayCommand(ExecuteSaveConfigCommand);
            
            SaveAsConfigCommand = new RelayCommand(ExecuteSaveAsConfigCommand);

            DeleteConfigCommand = new RelayCommand(ExecuteDeleteConfigCommand,
                CanExecuteDeleteConfigCommand);

            RenameConfigCommand = new RelayCommand(ExecuteRenameConfigCommand);

            CreateNewConfigCommand = new RelayCommand(ExecuteCreateNewConfigCommand);

            OpenConfigSettingsCommand = new RelayCommand(ExecuteOpenConfigSettingsCommand);
        }
        
        private void SubscribeEvents()
        {
            
        }
        
        private void InitializeView()
        {
            InitializeButtons();
            SetTemplates();

            // Bindings and commands wait until Loaded; the ItemsSource binding's first read of
            // MeasureConfigurations is what triggers loading and the initial selection.
            View.Loaded += View_Loaded;
        }

        private void SetTemplates()
        {
            // The item template is looked up in the view's resources by key.
            View.cbConfigsA.ItemTemplate = (System.Windows
                .DataTemplate)View.Resources["ConfigurationItemTemplate"];
        }

        private void SetBindings()
        {
            var configComboBoxBinding = new System.Windows.Data.Binding();
            var configComboBoxSelectedItemBinding = 
                new System.Windows.Data.Binding();

            configComboBoxBinding.Source = this;
            configComboBoxSelectedItemBinding.Source = this;

            configComboBoxBinding.Path = 
                new System.Windows.PropertyPath(
                    nameof(MeasureConfigurations));

            configComboBoxSelectedItemBinding.Path = 
                new System.Windows.PropertyPath(
                    nameof(SelectedMeasureConfiguration));

            // Selector.SelectedItem binds two-way by default in WPF, so a choice in the combo box
            // goes through the SelectedMeasureConfiguration setter.
            View.cbConfigsA.SetBinding(System.Windows.Controls.ItemsControl
                .ItemsSourceProperty, configComboBoxBinding);

            View.cbConfigsA.SetBinding(System.Windows.Controls.Primitives
                .Selector.SelectedItemProperty, 
                configComboBoxSelectedItemBinding);
        }

        private void SetCommands()
        {
            View.btSaveAsA.Command = SaveAsConfigCommand;
            View.btSaveA.Command = SaveConfigCommand;
            View.btDeleteA.Command = DeleteConfigCommand;
            View.btRenameA.Command = RenameConfigCommand;
            View.btCommonSettings.Command = OpenConfigSettingsCommand;
            View.btCreateNew.Command = CreateNewConfigCommand;
        }

        private void InitializeButtons()
        {
            // Both buttons are made visible in code rather than left to their defaults in the
            // view.
            View.btCommonSettings.Visibility = 
                System.Windows.Visibility.Visible;
            View.btCreateNew.Visibility = 
                System.Windows.Visibility.Visible;
        }

        private void View_Loaded(object sender, 
            System.Windows.RoutedEventArgs e)
        {
            // Unsubscribed first so bindings and commands are set only once even if Loaded is
            // raised again.
            View.Loaded -= View_Loaded;
            SetBindings();
            SetCommands();
        }
    }
}
