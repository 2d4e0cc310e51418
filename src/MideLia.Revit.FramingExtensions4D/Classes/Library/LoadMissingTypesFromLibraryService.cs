using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Library
{
    /// <summary>
    /// Loads the member types the missing-types report lists from the content library: each type
    /// from the family file (family name + .rfa) found under the library folder, inside the
    /// transaction given (started here when it is not running), which is committed then.
    /// </summary>
    public class LoadMissingTypesFromLibraryService
    {
        private readonly Document _doc;
        private readonly Autodesk.Revit.DB.Transaction _transaction;

        public LoadMissingTypesFromLibraryService(Document doc, Autodesk.Revit.DB.Transaction transaction)
        {
            _doc = doc;
            _transaction = transaction;
        }

        /// <summary>
        /// Returns the number of types loaded; types whose family file is not in the library stay
        /// missing.
        /// </summary>
        public int Load(List<AssemblyErrorLogItemFraming> logItems)
        {
            string libraryPath = ConfigAppDomain.GetComponentLibaryPath();
            if (string.IsNullOrEmpty(libraryPath) || !Directory.Exists(libraryPath))
            {
                return 0;
            }
            var familyFiles = Directory.GetFiles(libraryPath, "*.rfa", SearchOption.AllDirectories);
            var types = logItems.SelectMany(x => new[] { x.TypeInfo, x.TypeInfo2 }).OfType<CommonTypeInfoBase>().ToList();

            bool startHere = _transaction.GetStatus() != TransactionStatus.Started;
            if (startHere)
            {
                _transaction.Start("Load missing types");
            }
            int loaded = 0;
            foreach (var type in types)
            {
                string file = familyFiles.FirstOrDefault(x =>
                    string.Equals(Path.GetFileNameWithoutExtension(x), type.TypeFamilyName, System.StringComparison.OrdinalIgnoreCase));
                if (file != null && _doc.LoadFamilySymbol(file, type.TypeName))
                {
                    loaded++;
                }
            }
            // Committed either way, and a running transaction goes on anew: the command ends cancelled
            // (the report closes its window), which keeps the loaded types.
            string name = _transaction.GetName();
            _transaction.Commit();
            if (!startHere)
            {
                _transaction.Start(name);
            }
            return loaded;
        }
    }
}
