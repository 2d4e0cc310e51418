/*
 * Adapts the part configuration manager to a repository that holds one configuration. After every
 * refresh it disables the delete and rename buttons. A newly saved configuration becomes the
 * repository's single item. ModifySingePartConfigurationVmRepository runs the same fill step used
 * after reading configurations from disk, once in its constructor and again after each Persist,
 * and it swallows any exception from that step.
 */
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.CommonControls.UI.TreeConfiguration.Configuration;
using MideLia.Repository.Repositories.Implementations;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration
{
    public class SinglePartConfigurationVmConfigManager : PartConfigurationVmConfigManager
    {
        /// <summary>
        /// The repository is passed straight through, so the Single behaviour in OnNewConfigSaved
        /// depends on the caller supplying a ModifySingePartConfigurationVmRepository.
        /// </summary>
        public SinglePartConfigurationVmConfigManager(TreeConfigMainWindow form, Autodesk.Revit.DB.Document doc, GenericRepository<PartConfigurationVM> repository, string activateConfiguration = "") 
            : base(form, doc, repository, activateConfiguration) //instead of empty constructor of GenericConfigManager<PartConfigurationVM, PartConfigurationTreeWindowVM>
        {
        }

        protected override void RefreshControls()
        {
            // The base refresh runs first, so the two buttons end up disabled whatever state it
            // leaves them in.
            base.RefreshControls();
            // customization
            if (_form?.btDeleteA != null)
            {
                _form.btDeleteA.IsEnabled = false;
            }
            if (_form?.btRenameA != null)
            {
                _form.btRenameA.IsEnabled = false;
            }
        }

        protected override void OnNewConfigSaved(PartConfigurationVM result)
        {
            base.OnNewConfigSaved(result);
            // The as-cast gives null for any other repository type, so SetItem runs only when a
            // result exists and the repository is the single-item kind.
            if (result != null)
            {
                (_repository as ModifySingePartConfigurationVmRepository)?.SetItem(result);
            }
        }
    }

    //singlerepository created manually (not by static method), so we need fill neeeded data after deserializing
    public class ModifySingePartConfigurationVmRepository : SingleItemGenericRepository<PartConfigurationVM>
    {
        public ModifySingePartConfigurationVmRepository(PartConfigurationVM item, string pathToConfigs)
            : base(item, pathToConfigs)
        {
            // The constructor's item gets the post-read fill before the instance is used.
            OnDeserializedFillNeededData(item);
        }

        /// <summary>
        /// The saved configuration is filled as the first one is, so one saved as new (Save As,
        /// New) shows the division profiles too.
        /// </summary>
        public override void Persist(PartConfigurationVM configuration)
        {
            base.Persist(configuration);
            OnDeserializedFillNeededData(configuration);
        }

        /// <summary>
        /// Static, so it reads no repository state and acts only on the item it is given.
        /// </summary>
        private static void OnDeserializedFillNeededData(PartConfigurationVM item)
        {
            try
            {
                // Wraps the item in a one-element list with an empty path so the static routine
                // for files read from disk can be reused. Any exception is swallowed, which leaves
                // the item as it was.
                PartConfigurationVmRepository.FilllConfigurationsDataAfterReadFromDisk(new System.Collections.Generic.List<Repository.Common.DeserializedObjectFromFile<PartConfigurationVM>> { new Repository.Common.DeserializedObjectFromFile<PartConfigurationVM>(item, string.Empty) });
            }
            catch
            {
            }
        }
    }
}
