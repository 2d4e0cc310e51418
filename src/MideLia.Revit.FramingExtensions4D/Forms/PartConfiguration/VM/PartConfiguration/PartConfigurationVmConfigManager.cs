/*
 * Builds the generic tree configuration manager for PartConfigurationVM items, and gives the base
 * a factory lambda that wraps each item in a PartConfigurationTreeWindowVM.
 */
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.CommonControls.UI.TreeConfiguration.Configuration;
using MideLia.Repository.Repositories.Implementations;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration
{
    /// <summary>
    /// The two type arguments tie the stored configuration type to the view model the tree window
    /// shows for it.
    /// </summary>
    public class PartConfigurationVmConfigManager : GenericConfigManager<PartConfigurationVM, PartConfigurationTreeWindowVM>
    {
        /// <summary>
        /// Takes the shared repository from PartConfigurationVmRepository.GetRepository and casts
        /// it to GenericRepository&lt;PartConfigurationVM&gt;; if that object is of another type,
        /// the cast throws InvalidCastException.
        /// </summary>
        public PartConfigurationVmConfigManager(TreeConfigMainWindow form, Autodesk.Revit.DB.Document doc, string activateConfiguration = "") : this(form, doc, (GenericRepository<PartConfigurationVM>)PartConfigurationVmRepository.GetRepository(), activateConfiguration)
        {
        }

        //nonstandart constructor (need for SinglePartConfigurationManager)
        public PartConfigurationVmConfigManager(TreeConfigMainWindow form, Autodesk.Revit.DB.Document doc, GenericRepository<PartConfigurationVM> repository, string activateConfiguration = "") 
            : base(repository, x => new PartConfigurationTreeWindowVM(x), form, doc, activateConfiguration)
        {
        }        
    }
}
