using Autodesk.Revit.DB;
using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.CommonControls.UI.TreeConfiguration.Configuration;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Repository;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    /// <summary>
    /// Config manager of the Smart Details window: the saved configurations of the Smart Details
    /// folder, each shown through its own SmartDetailsTreeWindowVM. The repository makes the
    /// configuration saved last (OK saves the current one) the one the Smart Details button uses.
    /// </summary>
    public class SmartDetailsConfigManager : GenericConfigManager<SmartDetailsConfiguration, SmartDetailsTreeWindowVM>
    {
        /// <summary>
        /// With no configuration named, the window opens on the one saved last.
        /// </summary>
        public SmartDetailsConfigManager(TreeConfigMainWindow form, Document doc, SmartDetailsConfigurationRepository repository,
            string activateConfiguration = "")
            : base(repository, x => new SmartDetailsTreeWindowVM(x), form, doc,
                string.IsNullOrEmpty(activateConfiguration) ? repository.GetDefaultConfigurationName() : activateConfiguration)
        {
        }
    }
}
