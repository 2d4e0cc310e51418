using System.Linq;
using System.Windows;
using System.Windows.Controls;
using MideLia.CncWood.ExporterConfiguration.ExportConfigurationPersistance;
using MideLia.ElementExtentions;

namespace MideLia.CncWood.ExporterConfiguration
{
    /// <summary>
    /// Runs the configuration strip of the export configuration window: lists the saved
    /// configurations of the current machine type, shows the chosen one in the window, saves the
    /// shown one under a new name, and saves it as the default.
    /// </summary>
    public class ExportConfigManager
    {
        public const string DefaultConfigurationName = "Default Configuration";

        private readonly ExportConfigPersistanceControl _control;
        private readonly DocumentContainer _docH;
        private readonly ExportConfigRepository _repository;

        /// <summary>
        /// Lists the configurations and shows the default one (or the first). When none is saved
        /// yet, one is made from the defaults and saved first.
        /// </summary>
        public ExportConfigManager(ExportConfigPersistanceControl control, DocumentContainer docH)
        {
            _control = control;
            _docH = docH;
            _repository = new ExportConfigRepository(Core.GetActiveConfigurationsLocation());

            _control.ConfigsComboBox.SelectionChanged += ConfigsComboBox_SelectionChanged;
            _control.SaveAsButton.Click += SaveAsButton_Click;

            Reload(_repository.GetDefaultOrFirstConfig().ConfigurationName);
        }

        /// <summary>
        /// The configuration shown in the window.
        /// </summary>
        public ExportConfiguration CurrentConfig => _control.ConfigsComboBox.SelectedItem as ExportConfiguration;

        /// <summary>
        /// Saves the shown configuration and makes it the default of the machine type.
        /// </summary>
        public void SaveAndSetDefaultConfig()
        {
            if (CurrentConfig != null)
            {
                _repository.SaveAsDefault(CurrentConfig);
            }
        }

        private void Reload(string selectName)
        {
            var configs = _repository.GetConfigBaseInfo(true);
            _control.ConfigsComboBox.ItemsSource = configs;
            _control.ConfigsComboBox.SelectedItem =
                configs.FirstOrDefault(c => c.ConfigurationName == selectName) ?? configs.FirstOrDefault();
        }

        private void ConfigsComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CurrentConfig != null)
            {
                _control.ParentWindow?.BindCurrentConfig(CurrentConfig);
            }
        }

        /// <summary>
        /// Saves the shown configuration, with its edits, as a new configuration of the typed
        /// name and shows that one. An empty name or a name already used is refused.
        /// </summary>
        private void SaveAsButton_Click(object sender, RoutedEventArgs e)
        {
            var name = _control.NewNameTextBox.Text?.Trim();
            var source = CurrentConfig;
            if (source == null || string.IsNullOrEmpty(name) ||
                name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0 ||
                _repository.GetConfigBaseInfo(false).Any(c => c.ConfigurationName == name))
            {
                MessageBox.Show("Enter a new configuration name that is not used yet.", "CNC", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (source.FileNamingVm != null)
            {
                source.FileNamingConfig = source.FileNamingVm.FileNamig;
            }

            var copy = MideLia.Utilities.SerializationUtils.Serializer.CloneObjectByXmlSerialization(source);
            copy.GUID = System.Guid.NewGuid().ToString();
            copy.IsPredefinedConfig = false;
            copy.Persist(name, _repository.Path);
            _control.NewNameTextBox.Text = "";
            Reload(name);
        }
    }
}
