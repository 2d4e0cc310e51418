using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.CreateElementUtils
{
    /// <summary>Getting a family type from the document, loading it from a family file when missing.</summary>
    public static class FamilyLoaderUtilities
    {
        /// <summary>
        /// The type named symbolName of the family named by the file (its name without
        /// extension). It is taken from the document when there; otherwise loaded from the file.
        /// With activate the type is activated so instances can be placed. Throws
        /// FileNotFoundException (with componentName in the message) when it must be loaded and
        /// the file is missing; returns null when the type cannot be found or loaded.
        /// </summary>
        public static FamilySymbol LoadFamilySymbol(Document doc, string familyPath, string symbolName, bool activate,
            out LoadFamilyResult result, string componentName)
        {
            var familyName = Path.GetFileNameWithoutExtension(familyPath);
            var symbol = FindSymbol(doc, familyName, symbolName);
            result = LoadFamilyResult.AlreadyLoaded;
            if (symbol == null)
            {
                if (!File.Exists(familyPath))
                    throw new FileNotFoundException(
                        string.Format("{0}: the family file {1} was not found.", componentName, familyPath), familyPath);
                FamilySymbol loaded;
                doc.LoadFamilySymbol(familyPath, symbolName, out loaded);
                symbol = loaded ?? FindSymbol(doc, familyName, symbolName);
                result = symbol != null ? LoadFamilyResult.Loaded : LoadFamilyResult.SymbolNotFound;
            }
            if (symbol != null && activate && !symbol.IsActive)
                symbol.Activate();
            return symbol;
        }

        private static FamilySymbol FindSymbol(Document doc, string familyName, string symbolName)
        {
            return new FilteredElementCollector(doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .FirstOrDefault(s => s.Family != null && s.Family.Name == familyName && s.Name == symbolName);
        }
    }
}
