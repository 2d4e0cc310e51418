using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using MideLia.CommonControls.UI.TreeConfiguration.Configuration;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Commands;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Forms;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    /// <summary>
    /// Shows the XML configurations of one repository in the configuration window: fills the
    /// window's configuration list, binds the chosen configuration (through the binding helper
    /// given), saves it back, saves a copy of it, renames and deletes it (the command's steps,
    /// OpeningConfigurationsCommand) and reads the list again. A configuration chosen later in the
    /// list is bound by the window itself, the same way.
    /// </summary>
    public class XMConfigurationManagerBaseW<T> where T : class, IXmlConfigurationBaseWithConfigurationData<T>
    {
        private readonly IBindCondigurationToFramingWindow _bindConfiguration;
        private FrameConfigurationData _confData;
        private XmlConfigurationRepositoryBase<T> _repository;
        private Func<T> _newWhenNoneSaved;

        public XMConfigurationManagerBaseW(MainWindow form, Document doc, IBindCondigurationToFramingWindow bindConfiguration)
        {
            Form = form;
            Doc = doc;
            _bindConfiguration = bindConfiguration;
        }

        public MainWindow Form { get; }

        public Document Doc { get; }

        /// <summary>
        /// When false, a shipped (predefined) configuration is never written over on save nor renamed.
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

        /// <summary>
        /// Save As: saves a copy of the chosen configuration under a name asked and shows it.
        /// </summary>
        public void btSaveAs_Click(object sender, RoutedEventArgs e)
        {
            T current = CurrentConfig;
            string name = current == null ? null : AskName("Save As", current.ConfigurationName + " - Copy", null);
            if (name != null)
            {
                OpeningConfigurationsCommand.SaveAs(_confData, current, name);
                Fill(_repository.GetConfigBaseInfo(true), name);
            }
        }

        /// <summary>
        /// Rename: renames the chosen configuration to a name asked.
        /// </summary>
        public void btRename_Click(object sender, RoutedEventArgs e)
        {
            T current = CurrentConfig;
            string name = current == null || (current.IsPedefinedConfig && !AllowRenameOfPredefinedConfigs)
                ? null : AskName("Rename", current.ConfigurationName, current);
            if (name != null)
            {
                OpeningConfigurationsCommand.Rename(_confData, _repository, current, name);
                Reload();
            }
        }

        /// <summary>
        /// Delete: deletes the chosen configuration's file; the list shows the default, else the first.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            OpeningConfigurationsCommand.Delete(_repository, CurrentConfig);
            Reload();
        }

        /// <summary>
        /// While the repository has no configuration, the list shows a new one (not saved until
        /// Save or OK); shown at once when the list read is empty.
        /// </summary>
        public void ShowWhenNoneSaved(Func<T> newConfiguration)
        {
            _newWhenNoneSaved = newConfiguration;
            if (Form.cbConfigs.Items.Count == 0)
            {
                Fill(new List<T>(), null);
            }
        }

        /// <summary>
        /// The name the user gives (ConfigurationNameDialog); the folder's other files take theirs,
        /// those of the other kinds kept there too.
        /// </summary>
        private string AskName(string title, string proposal, T renamed)
        {
            return ConfigurationNameDialog.Ask(Form, title, proposal, Directory.GetFiles(_repository.Path, "*.xml")
                .Select(Path.GetFileNameWithoutExtension).Where(x => x != renamed?.ConfigurationName));
        }

        private void Fill(List<T> configurations, string activateConfiguration)
        {
            if (configurations.Count == 0 && _newWhenNoneSaved != null)
            {
                configurations.Add(_newWhenNoneSaved());
            }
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
