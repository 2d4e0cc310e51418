using System.IO;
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
    /// The GUID of the configuration saved last, the one chosen in the numbering setup window, is
    /// kept beside them.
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

        private string ChosenFile => Path.Combine(GetPath(), "Chosen.txt");

        /// <summary>
        /// The configuration chosen in the numbering setup window, or the first one when none was
        /// chosen or the chosen one is gone.
        /// </summary>
        public NumberingSetupConfiguration GetChosenConfiguration()
        {
            var guid = File.Exists(ChosenFile) ? File.ReadAllText(ChosenFile).Trim() : null;
            return (Configurations.FirstOrDefault(x => x.Item.GUID == guid) ?? Configurations.FirstOrDefault())?.Item;
        }

        /// <summary>
        /// Saves the configuration (the window's OK, Save, Save As, New and Rename do) and makes it
        /// the chosen one.
        /// </summary>
        public override void Persist(NumberingSetupConfiguration configuration)
        {
            base.Persist(configuration);
            File.WriteAllText(ChosenFile, configuration.GUID);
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
