using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.CommonControls.UI.TreeConfiguration.Configuration;
using MideLia.Repository.Repositories.Implementations;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using Autodesk.Revit.DB;


namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    /// <summary>
    /// Ties the document's numbering setup repository to the tree window. Each configuration is
    /// wrapped in its own NumberingSetupTreeWindowVm. The window opens on the chosen
    /// configuration; the one it saves last becomes the chosen one that numbering uses.
    /// </summary>
    public class NumberingSetupConfigurationManager : GenericConfigManager<NumberingSetupConfiguration, NumberingSetupTreeWindowVm>
    {
        public NumberingSetupConfigurationManager(TreeConfigMainWindow form, Document doc, string activateConfiguration="") :
            this(form, doc, NumberingSetupRepository.GetRepository(doc), activateConfiguration)
        {
        }

        private NumberingSetupConfigurationManager(TreeConfigMainWindow form, Document doc, NumberingSetupRepository repository,
            string activateConfiguration) :
            base(repository,
            x => new NumberingSetupTreeWindowVm(x, doc),
            form, doc, string.IsNullOrEmpty(activateConfiguration) ? repository.GetDefaultOrFirstConfiguration()?.ConfigurationName : activateConfiguration)
        {
        }
    }
}
