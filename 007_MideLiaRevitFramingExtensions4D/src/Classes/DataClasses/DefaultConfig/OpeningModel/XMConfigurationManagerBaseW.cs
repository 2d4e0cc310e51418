using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Forms;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    /// <summary>
    /// Shows the XML configurations of one repository in the configuration window: fills the
    /// window's configuration list, binds the chosen configuration (through the binding helper
    /// given) and saves it back. A configuration chosen later in the list is bound by the window
    /// itself, the same way.
    /// </summary>
    public class XMConfigurationManagerBaseW<T> where T : class, IXmlConfigurationBaseWithConfigurationData<T>
    {
        private readonly IBindCondigurationToFramingWindow _bindConfiguration;
        private FrameConfigurationData _confData;
        private XmlConfigurationRepositoryBase<T> _repository;

        public XMConfigurationManagerBaseW(MainWindow form, Document doc, IBindCondigurationToFramingWindow bindConfiguration)
        {
            Form = form;
            Doc = doc;
            _bindConfiguration = bindConfiguration;
        }

        public MainWindow Form { get; }

        public Document Doc { get; }

        /// <summary>
        /// When false, a shipped (predefined) configuration is never written over on save.
        /// </summary>
        public bool AllowRenameOfPredefinedConfigs { get; set; }

        /// <summary>
        /// The configuration chosen in the window's list (null when none is).
        /// </summary>
        public T CurrentConfig => Form.cbConfigs.SelectedItem as T;

        /// <summary>
        /// Fills the window's list from the repository and shows the configuration named
        /// activateConfiguration; without such a one, the repository's default, else the first.
        /// </summary>
        protected void Initalize(FrameConfigurationData confData, string activateConfiguration, XmlConfigurationRepositoryBase<T> repository)
        {
            _confData = confData;
            _repository = repository;
            Fill(repository.GetConfigBaseInfo(false), activateConfiguration);
        }

        /// <summary>
        /// Reads the repository again and shows the configuration chosen before (by name).
        /// </summary>
        public void Reload()
        {
            if (_repository == null)
            {
                return;
            }
            string current = CurrentConfig?.ConfigurationName;
            Fill(_repository.GetConfigBaseInfo(true), current);
        }

        /// <summary>
        /// Saves the chosen configuration (under its own name) and reads the list again.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            T current = CurrentConfig;
            if (current == null || (current.IsPedefinedConfig && !AllowRenameOfPredefinedConfigs))
            {
                return;
            }
            current.Persist(_confData, current.ConfigurationName);
            Reload();
        }

        private void Fill(List<T> configurations, string activateConfiguration)
        {
            T chosen = configurations.FirstOrDefault(x => x.ConfigurationName == activateConfiguration);
            if (chosen == null)
            {
                string defaultName = _repository.GetDefaultConfig()?.Item?.ConfigurationName;
                chosen = configurations.FirstOrDefault(x => x.ConfigurationName == defaultName) ?? configurations.FirstOrDefault();
            }
            if (chosen != null)
            {
                // Bound first, so the window rebinds a later choice with the same material and filter.
                _bindConfiguration?.BindCurrentConfig(chosen, chosen.MeterialType, _confData?.CT ?? default(Config.ConfigurationType));
            }
            Form.cbConfigs.ItemsSource = configurations;
            Form.cbConfigs.SelectedItem = chosen;
        }
    }
}
