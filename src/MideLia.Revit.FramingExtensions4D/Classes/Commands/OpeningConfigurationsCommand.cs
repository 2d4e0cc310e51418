using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Validation;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.Settings;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms;

namespace MideLia.Revit.FramingExtensions4D.Classes.Commands
{
    /// <summary>
    /// Opening Configurations (job 8): the opening framing configuration window of the framing
    /// configuration Frame uses (the default one), for the kind of opening configurations chosen:
    /// single window or door openings (FrameInfoOpeningConfigManager) or joined openings, window to
    /// window or door to window (JoinedOpeningConfigManager), of non-bearing or bearing walls. The
    /// window lists the saved configurations of that kind in the framing configuration's folder,
    /// checked against the project's framing types (FrameCongihurationMissingTypesValidator reports
    /// the missing ones), opens on the one Frame takes when no width range names one (a new one
    /// when a kind of single openings has none saved), and shows the tab of the chosen one
    /// (DefaultFrameInfoWPF). OK writes the tab back (PersistDefaultSettingsOpening) and saves the
    /// configuration in the folder Frame reads it from, and saves the mark settings shown under
    /// Marks. Save As, Rename and Delete work on the configurations of the kind.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class OpeningConfigurationsCommand : FramingCommandBase
    {
        protected override string Caption => "Opening Configurations";

        protected override Result Run(UIDocument uiDoc, ref string message)
        {
            TaskDialogResult kind = Ask("Which opening configurations do you want to edit?", "Windows", "Doors", "Joined windows",
                "Joined door and window");
            if (kind < TaskDialogResult.CommandLink1 || kind > TaskDialogResult.CommandLink4)
            {
                return Result.Cancelled;
            }
            TaskDialogResult walls = Ask("Of which walls?", "Non-bearing walls", "Bearing walls");
            if (walls != TaskDialogResult.CommandLink1 && walls != TaskDialogResult.CommandLink2)
            {
                return Result.Cancelled;
            }
            DefaultFrameInfo framing = DefaultConfigurationName.GetCurrentConfig();
            SetToolState(framing);
            FrameConfigurationData confData = ConfigurationData(framing,
                kind == TaskDialogResult.CommandLink2 || kind == TaskDialogResult.CommandLink4 ? WallOpeningType.Door : WallOpeningType.Window,
                kind == TaskDialogResult.CommandLink3 ? OpeningOpeningJoinType.WindowToWindow
                : kind == TaskDialogResult.CommandLink4 ? OpeningOpeningJoinType.DoorToWindow : OpeningOpeningJoinType.Invalid,
                walls == TaskDialogResult.CommandLink2 ? BearingType.Bearing : BearingType.NonBearing);
            var types = new BeamTypesCahce();
            types.Fill(uiDoc.Document, BuiltInCategory.OST_StructuralFraming);
            return ShowWindow(uiDoc.Document, framing as FrameConfigurationInfo, confData, types);
        }

        private static TaskDialogResult Ask(string instruction, params string[] choices)
        {
            var dialog = new TaskDialog("Opening Configurations")
            {
                MainInstruction = instruction,
                CommonButtons = TaskDialogCommonButtons.Cancel
            };
            for (int i = 0; i < choices.Length; i++)
            {
                dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1 + i, choices[i]);
            }
            return dialog.Show();
        }

        /// <summary>
        /// The data of the framing configuration's opening configurations of the kind, as Frame
        /// makes it for a host of the bearing type (TotalFrame.GetFrameConfigurationData).
        /// </summary>
        public static FrameConfigurationData ConfigurationData(DefaultFrameInfo framing, WallOpeningType openingType,
            OpeningOpeningJoinType joinType, BearingType bearingType)
        {
            var saved = framing as FrameConfigurationInfo;
            return new FrameConfigurationData(saved?.GUID ?? "", saved?.ConfigurationName ?? "", framing.DefaultCommonFramingSettings.ConfigType,
                bearingType, openingType, joinType);
        }

        /// <summary>
        /// The opening configuration Frame takes when no width range names one
        /// (DefaultFrameInfo.GetDefaultOpeningFramingSettings): the name of the opening kind and
        /// bearing type after the unit system's prefix. Joined openings have none.
        /// </summary>
        public static string OpenedConfiguration(FrameConfigurationData confData)
        {
            return confData.OpeningToOpeningJoinType != OpeningOpeningJoinType.Invalid
                ? null
                : GlobalOpeningSettings.GetDefaultOpeningConfiguration(confData, GLOBAL_PARAMETERS.CONF_PREFIX == "Imperial" ? "I_" : "M_");
        }

        /// <summary>
        /// The configuration the window opens on when a kind of single openings has none saved: a
        /// new one of the class's defaults of the opening type, named as Frame looks it up, which OK
        /// saves where Frame reads it.
        /// </summary>
        public static FrameInfoOpeningConfig NewConfiguration(FrameConfigurationData confData)
        {
            return new FrameInfoOpeningConfig { ConfigurationName = OpenedConfiguration(confData), OpeningType = confData.OpeningType };
        }

        /// <summary>
        /// Save As: saves a copy of the configuration under the name, with a new GUID and not
        /// predefined, in the folder of its kind, and gives the copy.
        /// </summary>
        public static T SaveAs<T>(FrameConfigurationData confData, T configuration, string name)
            where T : class, IXmlConfigurationBaseWithConfigurationData<T>
        {
            T copy = configuration.CloneXML();
            copy.GUID = Guid.NewGuid().ToString();
            copy.IsPedefinedConfig = false;
            copy.ConfigurationName = name;
            copy.Persist(confData, name);
            return copy;
        }

        /// <summary>
        /// Rename: saves the configuration under the name, then deletes the file the repository read
        /// it from, unless the name is the old one but for case (the same file where names ignore case).
        /// </summary>
        public static void Rename<T>(FrameConfigurationData confData, XmlConfigurationRepositoryBase<T> repository, T configuration, string name)
            where T : class, IXmlConfigurationBaseWithConfigurationData<T>
        {
            bool sameName = string.Equals(configuration.ConfigurationName, name, StringComparison.OrdinalIgnoreCase);
            configuration.ConfigurationName = name;
            configuration.Persist(confData, name);
            if (!sameName)
            {
                Delete(repository, configuration);
            }
        }

        /// <summary>
        /// Delete: deletes the file the repository read the configuration from (none for a new one).
        /// </summary>
        public static void Delete<T>(XmlConfigurationRepositoryBase<T> repository, T configuration) where T : class
        {
            foreach (DeserializedObjectFromFile<T> file in repository.Configurations.Where(x => x.Item == configuration))
            {
                File.Delete(file.FilePath);
            }
        }

        /// <summary>
        /// Kept apart, and not inlined, so that the command type loads where WPF doesn't.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Result ShowWindow(Document doc, FrameConfigurationInfo framing, FrameConfigurationData confData, BeamTypesCahce types)
        {
            var window = new MainWindow();
            new FrameCongihurationMissingTypesValidator(window, doc);
            TemporaryOpeningConfigOrOpeningToOpeningJoinManager manager = null;
            window.CreateOpeningTabs = (configuration, mt, filter, extendEnds, ct) =>
                new DefaultFrameInfoWPF(configuration, doc, types, window, GLOBAL_STATE.FRAME_HOST_TYPE, mt, filter, extendEnds, ct) { CC = manager };
            StructuralMaterialType material = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            manager = confData.OpeningToOpeningJoinType == OpeningOpeningJoinType.Invalid
                ? new FrameInfoOpeningConfigManager(confData, framing, window, doc, OpenedConfiguration(confData), material, types)
                : new JoinedOpeningConfigManager(confData, window, doc, null, material, types, new BindOpeningConfigToViewHellper(window,
                    framing?.DefaultWallFrame?.Filter, framing?.DefaultWallFrame?.ToolsSettings?.EnableFormulasForWoodElements));
            // A kind of single openings with none saved shows a new one; joined kinds keep their empty list.
            (manager as FrameInfoOpeningConfigManager)?.ShowWhenNoneSaved(() => NewConfiguration(confData));
            if (window.WPF != null)
            {
                window.WPF.CC = manager;
            }
            // Save writes the tab back and saves the chosen configuration, Save As saves a copy of
            // it as its tab shows it; Rename renames it and Delete deletes it.
            window.configurationControl.btSave.Click += (s, e) =>
            {
                window.WPF?.PersistDefaultSettingsOpening(doc);
                manager.btSave_Click(s, e);
            };
            window.configurationControl.btSaveAs.Click += (s, e) =>
            {
                window.WPF?.PersistDefaultSettingsOpening(doc);
                manager.btSaveAs_Click(s, e);
            };
            window.configurationControl.btRename.Click += manager.btRename_Click;
            window.configurationControl.btDelete.Click += manager.btDelete_Click;
            if (window.ShowDialog() != true || window.WPF == null)
            {
                return Result.Cancelled;
            }
            window.WPF.PersistDefaultSettingsOpening(doc);
            manager.btSave_Click(window, null);
            PersistMarks(window);
            return Result.Succeeded;
        }
    }
}
