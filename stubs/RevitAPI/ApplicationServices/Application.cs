// Stands in for the host's API (Autodesk.Revit.ApplicationServices.Application): the session, its open documents,
// language, shared parameter file and content library paths.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        private readonly List<Document> _documents = new List<Document>();
        private IDictionary<string, string> _libraryPaths = new Dictionary<string, string>();

        public Application()
        {
        }

        /// <summary>
        /// This stub fixes the language at English_USA, while the host's Application.Language gives
        /// the language the host is running in.
        /// </summary>
        public LanguageType Language { get; } = LanguageType.English_USA;

        public string SharedParametersFilename { get; set; } = string.Empty;

        public double ShortCurveTolerance => 1.0 / 256.0;

        public IList<Document> Documents => _documents.ToList();

        internal Document ActiveDocument => _documents.LastOrDefault();

        internal void AddDocument(Document document)
        {
            _documents.Add(document);
        }

        /// <summary>The shared parameter file named by SharedParametersFilename; null when no file is set.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            return string.IsNullOrEmpty(SharedParametersFilename) ? null : new DefinitionFile(SharedParametersFilename);
        }

        public IDictionary<string, string> GetLibraryPaths()
        {
            return new Dictionary<string, string>(_libraryPaths);
        }

        public void SetLibraryPaths(IDictionary<string, string> paths)
        {
            _libraryPaths = new Dictionary<string, string>(paths);
        }
    }

    public enum LanguageType
    {
        Unknown = -1,
        English_USA = 0,
        German = 1,
        Spanish = 2,
        French = 3,
        Italian = 4,
        Dutch = 5,
        Chinese_Simplified = 6,
        Chinese_Traditional = 7,
        Japanese = 8,
        Korean = 9,
        Russian = 10,
        Czech = 11,
        Polish = 12,
        Hungarian = 13,
        Brazilian_Portuguese = 14,
        English_GB = 15,
    }
}
