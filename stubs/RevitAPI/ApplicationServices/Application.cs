// Stands in for the host's API (Autodesk.Revit.ApplicationServices.Application): the session, its open documents,
// version and content library paths.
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

        public Creation.Application Create { get; } = new Creation.Application();

        public string VersionNumber { get; } = "2020";

        public string VersionName { get; } = "Autodesk Revit 2020";

        public string VersionBuild { get; } = "20190327_2315(x64)";

        public string SubVersionNumber { get; } = "2020";

        public string Username { get; set; } = System.Environment.UserName;

        public LanguageType Language { get; } = LanguageType.English_USA;

        public string SharedParametersFilename { get; set; } = string.Empty;

        public double ShortCurveTolerance => 1.0 / 256.0;

        public double VertexTolerance => 0.0005233832795;

        public double AngleTolerance => 0.00174532925199433;

        public IList<Document> Documents => _documents.ToList();

        internal Document ActiveDocument => _documents.LastOrDefault();

        internal void AddDocument(Document document)
        {
            _documents.Add(document);
        }

        internal void RemoveDocument(Document document)
        {
            _documents.Remove(document);
        }

        public Document NewProjectDocument(UnitSystem unitSystem)
        {
            var document = new Document(this);
            document.SetUnits(new Units(unitSystem));
            return document;
        }

        public Document NewProjectDocument(string templateFileName)
        {
            return new Document(this, System.IO.Path.GetFileNameWithoutExtension(templateFileName));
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
