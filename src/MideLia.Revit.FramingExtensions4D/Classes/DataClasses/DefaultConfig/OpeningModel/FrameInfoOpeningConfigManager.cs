/*
 * Sets up the main window to edit frame-info opening configurations and keeps the repository that
 * loads them. The constructor builds the binding helper from the default wall frame's filter and
 * wood-formula setting, then hides the configuration-type controls. It creates the repository for
 * the opening type in confData and hands it to Initalize. RefreshControls later switches the
 * repository's material type and reloads it.
 */
using System.Windows;
using MideLia.BimExtentions;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.BeamSchedules;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Opening.Validation;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Parts.PlatePriortyRollback;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.Document;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.Transfer;
using MideLia.Revit.FramingExtensions4D.Classes.Processors.Views;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Chanherlain;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public class FrameInfoOpeningConfigManager :
        XMConfigurationManagerBaseW<FrameInfoOpeningConfig>, TemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        private readonly FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig> _repo;

        public FrameInfoOpeningConfigManager(FrameConfigurationData confData, FrameConfigurationInfo config,
            MainWindow form, Document doc, string activateConfiguration, StructuralMaterialType mt
            , BeamTypesCahce beamCache
        ) : base(form, doc
            , new BindOpeningConfigToViewHellper(form, config?.DefaultWallFrame?.Filter,
                config?.DefaultWallFrame?.ToolsSettings?.EnableFormulasForWoodElements))
        {
            AllowRenameOfPredefinedConfigs = true;
            // Hides the configuration-type selector and its label on the shared window for as long
            // as this manager drives it.
            form.cbConfigType.Visibility = Visibility.Collapsed;
            form.labelConfigType.Visibility = Visibility.Collapsed;
            // The repository has to exist before Initalize, which receives it as an argument.
            _repo = new FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>(
                FrameInfoOpeningConfig.GetPath(confData, true), mt, beamCache, confData.OpeningType, true);


            Initalize(confData, activateConfiguration, _repo);
        }


        public void RefreshControls(StructuralMaterialType mt)
        {
            try
            {
                // Material type is set before Reload so the reload uses the new value; any failure
                // in either step is swallowed.
                _repo.CurrentMaterialType = mt;
                Reload();
            }
            catch
            {
                // ignored
            }
        }
    }
}
