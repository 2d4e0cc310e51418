using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.CommonControls.UI.TreeConfiguration.Configuration;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Framing Configurations (job 8): the framing configuration window with the saved
    /// configurations of the current unit system, each checked against the project's framing
    /// types; a configuration that names types the project lacks is reported by
    /// FrameCongihurationMissingTypesValidator, whose Load Families and Build Types add them in
    /// the command's transaction and commit it, so they stay when the report then closes the
    /// window and the command ends Cancelled. The
    /// window opens on the default configuration (else the first; a new one when none is saved)
    /// and shows the tabs of the chosen one (DefaultFrameInfoWPF), built with the tool state of
    /// its type; OK writes the tabs' values back, saves the configuration and makes it the
    /// default that Frame uses, and saves the mark settings shown under Marks.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class FramingConfigurationsCommand : FramingCommandBase
    {
        protected override string Caption => "Framing Configurations";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            WallPlusConfigRepository repository = WallPlusConfigRepository.GetConfigurationsRepository();
            // Each configuration is checked for the member types it names, so the window reports
            // the ones the project lacks.
            var types = new BeamTypesCahce();
            types.Fill(uiDoc.Document, BuiltInCategory.OST_StructuralFraming);
            foreach (FrameConfigurationInfo configuration in repository.Configurations.Select(x => x.Item))
            {
                configuration.IsValid = configuration.IsAllTypesValid(uiDoc.Document, types, types);
            }
            return ShowWindow(uiDoc.Document, repository, types);
        }

        /// <summary>
        /// Kept apart, and not inlined, so that the command type loads where WPF doesn't.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Result ShowWindow(Document doc, WallPlusConfigRepository repository, BeamTypesCahce types)
        {
            var window = new MainWindow();
            new FrameCongihurationMissingTypesValidator(window, doc);
            // The tabs of a configuration are built with the tool state of its type, as Frame
            // builds its members.
            window.CreateTabs = configuration =>
            {
                SetToolState(configuration);
                return new DefaultFrameInfoWPF(configuration, doc, types, window, GLOBAL_STATE.FRAME_HOST_TYPE);
            };
            window.BindCurrentConfig(null, GLOBAL_STATE.GetCurrentStructuralMaterialType(), null, null, ConfigurationType.NONE);
            FrameConfigurationInfo opened = OpenedConfiguration(repository);
            window.cbConfigs.ItemsSource = repository.Configurations.Select(x => x.Item).DefaultIfEmpty(opened).ToList();
            window.cbConfigs.SelectedItem = opened;
            // Save saves the chosen configuration as its tabs show it (the repository's Persist);
            // Save As saves a copy of it as its tabs show it and Rename renames it, each with its
            // opening and details configurations and under a name asked as the tree windows ask it;
            // Delete deletes its file and takes it off the list.
            window.configurationControl.btSave.Click += (s, e) => window.WPF?.PersistConfig(doc);
            Func<string, string, FrameConfigurationInfo, string> askName = (title, proposal, renamed) => ConfigurationNameDialog.Ask(window, title, proposal,
                window.cbConfigs.ItemsSource.Cast<FrameConfigurationInfo>().Where(x => x != renamed).Select(x => x.ConfigurationName));
            window.configurationControl.btSaveAs.Click += (s, e) =>
            {
                var shown = window.cbConfigs.SelectedItem as FrameConfigurationInfo;
                string name = shown == null ? null : askName("Save As", shown.ConfigurationName + " - Copy", null);
                if (name != null)
                {
                    window.WPF?.Persist(doc);
                    try
                    {
                        FrameConfigurationInfo copy = SaveAs(shown, name);
                        window.cbConfigs.ItemsSource = window.cbConfigs.ItemsSource.Cast<FrameConfigurationInfo>().Concat(new[] { copy }).ToList();
                        window.cbConfigs.SelectedItem = copy;
                    }
                    catch (Exception ex)
                    {
                        TaskDialog.Show("Save As", "The configuration could not be saved: " + ex.Message);
                    }
                }
            };
            window.configurationControl.btRename.Click += (s, e) =>
            {
                var shown = window.cbConfigs.SelectedItem as FrameConfigurationInfo;
                string name = shown == null ? null : askName("Rename", shown.ConfigurationName, shown);
                if (name != null)
                {
                    try
                    {
                        Rename(shown, name);
                    }
                    catch (Exception ex)
                    {
                        TaskDialog.Show("Rename", "The configuration could not be saved: " + ex.Message);
                    }
                    window.cbConfigs.Items.Refresh();
                }
            };
            window.configurationControl.btDelete.Click += (s, e) =>
            {
                var deleted = window.cbConfigs.SelectedItem as FrameConfigurationInfo;
                Delete(deleted);
                window.cbConfigs.ItemsSource = window.cbConfigs.ItemsSource.Cast<FrameConfigurationInfo>().Where(x => x != deleted).ToList();
                window.cbConfigs.SelectedIndex = 0;
            };
            if (window.ShowDialog() != true || window.WPF == null)
            {
                return Result.Cancelled;
            }
            window.WPF.Persist(doc);
            WallPlusConfigRepository.PersistAsDefault(window.cbConfigs.SelectedItem as FrameConfigurationInfo, doc);
            PersistMarks(window);
            return Result.Succeeded;
        }

        /// <summary>
        /// The configuration the window opens on: the repository's default, else the first; when
        /// none is saved, a new one of the class's defaults, which OK saves as the default.
        /// </summary>
        public static FrameConfigurationInfo OpenedConfiguration(WallPlusConfigRepository repository)
        {
            return repository.GetDefaultOrFirst() ?? new FrameConfigurationInfo("Default Configuration");
        }

        /// <summary>
        /// Save As: saves a copy of the configuration under the name, with a new GUID and not
        /// predefined, and copies of its opening and details configurations (TakeAlong), reads the
        /// cached repository Frame reads again and gives the copy.
        /// </summary>
        public static FrameConfigurationInfo SaveAs(FrameConfigurationInfo configuration, string name)
        {
            FrameConfigurationInfo copy = configuration.CloneXML();
            copy.GUID = Guid.NewGuid().ToString();
            copy.IsPedefinedConfig = false;
            copy.Persist(name);
            TakeAlong(configuration.ConfigurationName, name, false);
            WallPlusConfigRepository.GetCachedConfigurationsRepository(true).ReLoad();
            return copy;
        }

        /// <summary>
        /// Rename: saves the configuration under the name, then deletes its old file and moves its
        /// opening and details configurations to the name (TakeAlong), unless the name is the old
        /// one but for case (the same file where names ignore case); the default configuration's
        /// name follows when it is the default.
        /// </summary>
        public static void Rename(FrameConfigurationInfo configuration, string name)
        {
            WallPlusConfigRepository repository = WallPlusConfigRepository.GetCachedConfigurationsRepository(true);
            bool isDefault = repository.DefaultConfigInfo.ConfigurationName == configuration.ConfigurationName;
            var old = new FrameConfigurationInfo { ConfigurationName = configuration.ConfigurationName, ConfigurationFileName = configuration.ConfigurationFileName };
            configuration.Persist(name);
            if (!string.Equals(old.ConfigurationName, name, StringComparison.OrdinalIgnoreCase))
            {
                old.DeleteFile();
                TakeAlong(old.ConfigurationName, name, true);
            }
            if (isDefault)
            {
                repository.DefaultConfigInfo.ConfigurationName = name;
                repository.DefaultConfigInfo.Persist();
            }
            repository.ReLoad();
        }

        /// <summary>
        /// Gives the configuration named to copies of the opening configurations of the one named
        /// from (the folder named after it, under which FrameInfoOpeningConfig.GetPath and
        /// JoinedOpeningConfig.GetPath put them) and of its details configuration (found by its
        /// name); a move (Rename) then deletes the old ones, a copy (Save As) takes a GUID of its own.
        /// </summary>
        private static void TakeAlong(string from, string to, bool move)
        {
            string folder = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), from);
            string toFolder = Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), to);
            foreach (string file in Directory.Exists(folder) ? Directory.GetFiles(folder, "*", SearchOption.AllDirectories) : new string[0])
            {
                string copy = toFolder + file.Substring(folder.Length);
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy, true);
            }
            if (move && Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            FrameDetailsConfiguration details = FrameDetailsConfigurationRepository.GetRepository().GetConfiguration(from);
            if (details != null)
            {
                details.ConfigurationName = to;
                details.GUID = move ? details.GUID : Guid.NewGuid().ToString();
                FrameDetailsConfigurationRepository.Persist(details);
                if (move)
                {
                    File.Delete(FrameDetailsConfigurationRepository.GetFile(from));
                }
            }
        }

        /// <summary>
        /// Deletes the configuration's file and reads the cached repository Frame reads again, so
        /// the configuration is gone for the rest of the session.
        /// </summary>
        public static void Delete(FrameConfigurationInfo configuration)
        {
            configuration?.DeleteFile();
            WallPlusConfigRepository.GetCachedConfigurationsRepository(true).ReLoad();
        }
    }
}
