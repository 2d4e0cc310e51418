using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Repository.Repositories.Implementations;
using MideLia.Revit.WPFStyles.Base;

namespace MideLia.CommonControls.UI.TreeConfiguration.Configuration
{
    /// <summary>
    /// Runs the configuration part of the configuration window for one kind of configuration:
    /// the list of saved configurations (from the repository) in the combo box, and the Save,
    /// Save As, Rename, Delete and New buttons. The window shows the view model the factory makes
    /// of the chosen configuration; view models are made once per configuration and kept, so
    /// edits survive switching back and forth until they are saved.
    /// </summary>
    public class GenericConfigManager<TConfig, TWindowVM> : IGenericConfigManager<TWindowVM>
        where TConfig : class, IXmlConfiguration, new()
        where TWindowVM : class
    {
        protected readonly GenericRepository<TConfig> _repository;
        protected readonly TreeConfigMainWindow _form;
        protected readonly Document _doc;

        private readonly Func<TConfig, TWindowVM> _createWindowVm;
        private readonly Dictionary<TConfig, TWindowVM> _windowVms = new Dictionary<TConfig, TWindowVM>();
        private readonly ObservableCollection<TConfig> _configurations = new ObservableCollection<TConfig>();
        private TConfig _current;

        public GenericConfigManager(GenericRepository<TConfig> repository, Func<TConfig, TWindowVM> createWindowVm,
            TreeConfigMainWindow form, Document doc, string activateConfiguration = "")
        {
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _createWindowVm = createWindowVm ?? throw new ArgumentNullException(nameof(createWindowVm));
            _form = form;
            _doc = doc;

            LoadConfigurations();
            _current = _configurations.FirstOrDefault(c => c.ConfigurationName == activateConfiguration)
                       ?? _configurations.FirstOrDefault();
            ConnectForm();
            RefreshControls();
        }

        /// <summary>
        /// The configurations offered in the window.
        /// </summary>
        public ObservableCollection<TConfig> Configurations
        {
            get { return _configurations; }
        }

        /// <summary>
        /// The configuration chosen now.
        /// </summary>
        public TConfig CurrentConfig
        {
            get { return _current; }
        }

        public TWindowVM GetCurentConfigVM()
        {
            if (_current == null)
            {
                return null;
            }
            TWindowVM vm;
            if (!_windowVms.TryGetValue(_current, out vm))
            {
                vm = _createWindowVm(_current);
                _windowVms[_current] = vm;
            }
            return vm;
        }

        public void SaveCurrentConfig()
        {
            if (_current == null)
            {
                return;
            }
            _repository.Persist(_current);
            OnNewConfigSaved(_current);
        }

        /// <summary>
        /// Called when the repository holds no configuration; the list is empty. Adds a new
        /// configuration named "Default Configuration".
        /// </summary>
        protected virtual void OnNoConfigurationsFound(List<TConfig> configsFromRepository)
        {
            configsFromRepository.Add(new TConfig
            {
                GUID = Guid.NewGuid().ToString(),
                ConfigurationName = "Default Configuration"
            });
        }

        /// <summary>
        /// Called with the configurations read from the repository before they are offered.
        /// </summary>
        protected virtual void OnAllConfigurationsWasReadFromRepository(List<TConfig> configsFromRepository)
        {
        }

        /// <summary>
        /// Called after a configuration was saved (by Save, Save As, New or OK).
        /// </summary>
        protected virtual void OnNewConfigSaved(TConfig result)
        {
        }

        /// <summary>
        /// Enables the buttons for the configuration chosen now: a predefined configuration can
        /// only be saved under a new name; the last configuration can't be deleted.
        /// </summary>
        protected virtual void RefreshControls()
        {
            if (_form == null)
            {
                return;
            }
            var editable = _current != null && !_current.IsPedefinedConfig;
            _form.btSaveA.IsEnabled = editable;
            _form.btRenameA.IsEnabled = editable;
            _form.btDeleteA.IsEnabled = editable && _configurations.Count > 1;
            _form.btSaveAsA.IsEnabled = _current != null;
        }

        private void LoadConfigurations()
        {
            var read = _repository.Configurations.Select(c => c.Item).Where(c => c != null).ToList();
            OnAllConfigurationsWasReadFromRepository(read);
            if (read.Count == 0)
            {
                OnNoConfigurationsFound(read);
            }
            _configurations.Clear();
            foreach (var config in read)
            {
                _configurations.Add(config);
            }
        }

        private void ConnectForm()
        {
            if (_form == null)
            {
                return;
            }
            _form.cbConfigsA.ItemsSource = _configurations;
            _form.cbConfigsA.SelectedItem = _current;
            _form.cbConfigsA.SelectionChanged += OnConfigurationChosen;
            _form.btSaveA.Command = new RelayCommand(p => SaveCurrentConfig());
            _form.btSaveAsA.Command = new RelayCommand(p => SaveAs());
            _form.btRenameA.Command = new RelayCommand(p => Rename());
            _form.btDeleteA.Command = new RelayCommand(p => DeleteCurrent());
            _form.btCreateNew.Command = new RelayCommand(p => CreateNew());
        }

        private void OnConfigurationChosen(object sender, SelectionChangedEventArgs e)
        {
            var chosen = _form.cbConfigsA.SelectedItem as TConfig;
            if (chosen == null || chosen == _current)
            {
                return;
            }
            Choose(chosen);
        }

        private void Choose(TConfig config)
        {
            _current = config;
            if (_form != null)
            {
                if (_form.cbConfigsA.SelectedItem != config)
                {
                    _form.cbConfigsA.SelectedItem = config;
                }
                _form.BindCurrentConfig(GetCurentConfigVM());
            }
            RefreshControls();
        }

        private void SaveAs()
        {
            if (_current == null)
            {
                return;
            }
            var name = AskName("Save As", _current.ConfigurationName + " - Copy", null);
            if (name == null)
            {
                return;
            }
            var copy = Copy(_current);
            copy.GUID = Guid.NewGuid().ToString();
            copy.ConfigurationName = name;
            copy.IsPedefinedConfig = false;
            AddAndSave(copy);
        }

        private void CreateNew()
        {
            var name = AskName("New Configuration", "New Configuration", null);
            if (name == null)
            {
                return;
            }
            AddAndSave(new TConfig { GUID = Guid.NewGuid().ToString(), ConfigurationName = name });
        }

        /// <summary>
        /// Saves the configuration and offers the one the repository read back, which holds what
        /// the repository fills in after reading (data that is not saved).
        /// </summary>
        private void AddAndSave(TConfig config)
        {
            _repository.Persist(config);
            config = _repository.Configurations.FirstOrDefault(x => x.Item.GUID == config.GUID)?.Item ?? config;
            _configurations.Add(config);
            OnNewConfigSaved(config);
            Choose(config);
        }

        private void Rename()
        {
            if (_current == null || _current.IsPedefinedConfig)
            {
                return;
            }
            var name = AskName("Rename", _current.ConfigurationName, _current);
            if (name == null || name == _current.ConfigurationName)
            {
                return;
            }
            _current.ConfigurationName = name;
            _repository.Persist(_current);
            // The combo box shows the new name.
            var index = _configurations.IndexOf(_current);
            _configurations[index] = _current;
            Choose(_current);
        }

        private void DeleteCurrent()
        {
            if (_current == null || _current.IsPedefinedConfig || _configurations.Count < 2)
            {
                return;
            }
            if (MessageBox.Show(_form, "Delete the configuration \"" + _current.ConfigurationName + "\"?", _form?.Title ?? "",
                    MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }
            var deleted = _current;
            _repository.Delete(deleted);
            _windowVms.Remove(deleted);
            _configurations.Remove(deleted);
            Choose(_configurations.First());
        }

        /// <summary>
        /// The name the user types, or null when the dialog is cancelled or the name is empty or
        /// taken by a configuration other than renamed.
        /// </summary>
        private string AskName(string title, string proposal, TConfig renamed)
        {
            return ConfigurationNameDialog.Ask(_form, title, proposal,
                _configurations.Where(c => c != renamed).Select(c => c.ConfigurationName));
        }

        private static TConfig Copy(TConfig config)
        {
            var serializer = new XmlSerializer(typeof(TConfig));
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, config);
                stream.Position = 0;
                return (TConfig)serializer.Deserialize(stream);
            }
        }
    }
}
