/*
 * Connects the sheathing configuration view models to the generic tree configuration manager by
 * giving it a repository and a factory that wraps each SheathingConfigurationVM in a
 * SheathingConfigurationTreeWindowVM. The single-configuration subclass reuses that setup and
 * keeps btDeleteA and btRenameA disabled after each base refresh. After a new configuration is
 * saved, the subclass also passes it to the repository, but only when that repository is a
 * ModifySingeSheathingConfigurationVmRepository.
 */
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.CommonControls.UI.TreeConfiguration.Configuration;
using MideLia.Repository.Repositories.Implementations;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Controllers
{
    public class SheathingConfigurationVmConfigManager : GenericConfigManager<SheathingConfigurationVM,  SheathingConfigurationTreeWindowVM>
    {
        /// <summary>
        /// This overload has no repository argument and uses the one returned by
        /// SheathingSettingsConfigurationRepository.GetRepository().
        /// </summary>
        public SheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, string activateConfiguration = "")
            : this(form, doc, SheathingSettingsConfigurationRepository.GetRepository(), activateConfiguration)
        {
        }

        /// <summary>
        /// The lambda is the factory the base class uses to build a tree-window view model for each
        /// configuration item, and activateConfiguration is passed through unchanged.
        /// </summary>
        public SheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<SheathingConfigurationVM> repository, string activateConfiguration = "")
           : base(repository, x => new SheathingConfigurationTreeWindowVM(x), form, doc, activateConfiguration)
        {
        }
    }

    public class SingleSheathingConfigurationVmConfigManager : SheathingConfigurationVmConfigManager
    {
        public SingleSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, string activateConfiguration = "")
            : this(form, doc, SheathingSettingsConfigurationRepository.GetRepository(), activateConfiguration)
        {
        }

        public SingleSheathingConfigurationVmConfigManager(TreeConfigMainWindow form, Document doc, GenericRepository<SheathingConfigurationVM> repository, string activateConfiguration = "")
           : base(form, doc, repository, activateConfiguration)
        {
        }

        protected override void RefreshControls()
        {
            // The base refresh runs first, so these two buttons end up disabled whatever the base
            // set on them.
            base.RefreshControls();
            if (_form?.btDeleteA != null)
                _form.btDeleteA.IsEnabled = false;
            if (_form?.btRenameA != null)
                _form.btRenameA.IsEnabled = false;
        }

        protected override void OnNewConfigSaved(SheathingConfigurationVM result)
        {
            base.OnNewConfigSaved(result);
            if (result != null)
            {
                // The as-cast gives null for any other repository type, and then SetItem is
                // skipped.
                ModifySingeSheathingConfigurationVmRepository repo = _repository as ModifySingeSheathingConfigurationVmRepository;
                repo?.SetItem(result);
            }
        }
    }
}
