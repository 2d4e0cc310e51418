using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Repository.Repositories.Implementations;
using MideLia.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup
{
    /// <summary>
    /// The numbering setup configurations, kept in the "Numbering Setup" folder of the tool's
    /// application data. GetRepository writes the predefined default when the folder holds none.
    /// The folder's default configuration info names the one saved last, the one chosen in the
    /// numbering setup window.
    /// </summary>
    public class NumberingSetupRepository : GenericRepository<NumberingSetupConfiguration>
    {
        public const string FolderName = "Numbering Setup";

        private NumberingSetupRepository() : base(true)
        {
        }

        public override string GetPath()
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder(FolderName);
        }

        /// <summary>
        /// Saves the configuration (the window's OK, Save, Save As, New and Rename do) and makes it
        /// the chosen one (the folder's default).
        /// </summary>
        public override void Persist(NumberingSetupConfiguration configuration)
        {
            base.Persist(configuration);
            MakeDefault(configuration);
        }

        /// <summary>
        /// The repository with at least one configuration. The setup is the same for every
        /// document; doc is the document the setup window is opened for.
        /// </summary>
        public static NumberingSetupRepository GetRepository(Document doc)
        {
            var result = new NumberingSetupRepository();
            if (!result.Configurations.Any())
            {
                result.Persist(NumberingSetupConfiguration.CreateDefault());
            }
            return result;
        }
    }
}
