using MideLia.CommonControls.UI.TreeConfiguration;
using MideLia.CommonControls.UI.TreeConfiguration.Configuration;
using MideLia.Repository.Repositories.Implementations;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using Autodesk.Revit.DB;


namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    /// <summary>
    /// Ties the document's numbering setup repository to the tree window. Each configuration is
    /// wrapped in its own NumberingSetupTreeWindowVm.
    /// </summary>
    public class NumberingSetupConfigurationManager : GenericConfigManager<NumberingSetupConfiguration, NumberingSetupTreeWindowVm>
    {
        public NumberingSetupConfigurationManager(TreeConfigMainWindow form, Document doc, string activateConfiguration="") :
            base((GenericRepository<NumberingSetupConfiguration>)
            NumberingSetupRepository.GetRepository(doc),
            x => new NumberingSetupTreeWindowVm(x, doc),
            form, doc, activateConfiguration)
        {
        }
    }
}
