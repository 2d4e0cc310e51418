/*
 * Connects the tree-style configuration window to the stored custom join configurations. The base
 * GenericConfigManager receives a repository chosen by one fixed identity (header stud,
 * left-to-right drawing, standard opening, the current wood-tool flag and false). It also receives
 * a factory that wraps each CustomJoinVm in a CustomJoinVmTreeWindowVM, the window, the Revit
 * document and an optional configuration to activate.
 */
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.CommonControls.UI.TreeConfiguration.Configuration;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Identifications;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Windows.DefaultValues.Windows.TreeUserControls.MainTreeUserControls;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public class CustomJoinVmConfigManager : GenericConfigManager<CustomJoinVm,
                                                                  CustomJoinVmTreeWindowVM>
    {
        public CustomJoinVmConfigManager(TreeConfigMainWindow form, Autodesk.Revit.DB.Document doc, string activateConfiguration = "") :
            base(CustomJoinVmRepository.GetCustomJoinRepository(new CustomJoinTypeIdentity(Mark.StudType.HeaderStud, CustomJoinDrawDirection.LeftToRight, GLOBAL_STATE.IsWoodTool(), FrameOpeningType.StandardOpening, false))
                , (x) => { return new CustomJoinVmTreeWindowVM(x); }, form, doc, activateConfiguration)
        {
        }

        /// <summary>
        /// Both hooks are left empty, so finding no configurations, or finishing the read, triggers
        /// nothing beyond the base class's own handling.
        /// </summary>
        protected override void OnNoConfigurationsFound(List<CustomJoinVm> configsFromRepository)
        {
        }

        protected override void OnAllConfigurationsWasReadFromRepository(List<CustomJoinVm> configsFromRepository)
        {
        }
    }
}
