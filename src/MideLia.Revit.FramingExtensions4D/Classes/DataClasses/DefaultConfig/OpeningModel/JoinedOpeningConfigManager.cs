/*
 * Sets up the main window to edit opening-to-opening join configurations. Unlike the frame-info
 * manager, it receives the binding implementation from the caller. Its repository comes from
 * JoinedOpeningConfigRepository.GetRepository, which has already reloaded it for the given
 * material type, beam cache and join type before Initalize takes it. RefreshControls switches the
 * material type and reloads, swallowing any error.
 */
using System.Windows;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.BeamSchedules;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel
{
    public class JoinedOpeningConfigManager :
      XMConfigurationManagerBaseW<JoinedOpeningConfig>, TemporaryOpeningConfigOrOpeningToOpeningJoinManager
    {
        private readonly JoinedOpeningConfigRepository<JoinedOpeningConfig> _repo;

        public JoinedOpeningConfigManager(FrameConfigurationData confData, MainWindow form, Document doc, string activateConfiguration, StructuralMaterialType mt
            , BeamTypesCahce beamCache,
            IBindCondigurationToFramingWindow bindConfigImplementation) : base(form, doc
            , bindConfigImplementation)
        {
            AllowRenameOfPredefinedConfigs = true;
            form.cbConfigType.Visibility = Visibility.Collapsed;
            form.labelConfigType.Visibility = Visibility.Collapsed;
            // GetRepository sets material, beam cache and join type from confData before
            // reloading, so the repository is narrowed to confData's join type from the start.
            _repo = JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(confData, mt, beamCache);


            Initalize(confData, activateConfiguration, _repo);
        }




        public void RefreshControls(StructuralMaterialType mt)
        {
            try
            {
                // Only the material type changes here; the join type and beam cache set in
                // GetRepository stay as they were.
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
