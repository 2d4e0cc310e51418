using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.Extentions.InsertElements;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes
{
    /// <summary>
    /// Builds the member types the missing-types report lists in the project: each as a copy of a
    /// type of its family (found by name) under the missing type's name, with the configuration's
    /// width (b) and depth (h).
    /// </summary>
    public class BuildMissingTypesService
    {
        private readonly Document _doc;

        public BuildMissingTypesService(Document doc)
        {
            _doc = doc;
        }

        /// <summary>
        /// Returns the number of types built; a type whose family is not in the project, or that
        /// already exists, is skipped. They are built in the command's transaction (GlobalTransaction)
        /// and committed, so they stay when the command ends cancelled (the report closes its window).
        /// </summary>
        public int Build(List<AssemblyErrorLogItemFraming> logItems)
        {
            var types = logItems.SelectMany(x => new[] { x.TypeInfo, x.TypeInfo2 }).OfType<CommonTypeInfoBase>().ToList();
            var symbols = new FilteredElementCollector(_doc).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().ToList();
            int built = 0;
            foreach (var type in types)
            {
                var familySymbols = symbols.Where(x => x.FamilyName == type.TypeFamilyName).ToList();
                if (familySymbols.Count == 0 || familySymbols.Any(x => x.Name == type.TypeName))
                {
                    continue;
                }
                var symbol = (FamilySymbol)familySymbols[0].Duplicate(type.TypeName);
                SetSize(symbol, FramingBeamUtils.B_PARAMETER, type.Width);
                SetSize(symbol, FramingBeamUtils.H_PARAMETER, type.Depth);
                symbols.Add(symbol);
                built++;
            }
            GlobalTransaction.CommitTransactionWallPlus();
            return built;
        }

        /// <summary>
        /// Sets the type's size parameter (by its name, else its upper-case name) when it is
        /// writable and the value is positive.
        /// </summary>
        internal static void SetSize(FamilySymbol symbol, string name, double value)
        {
            Parameter parameter = symbol.LookupParameter(name) ?? symbol.LookupParameter(name.ToUpperInvariant());
            if (parameter != null && !parameter.IsReadOnly && value > 0)
            {
                parameter.Set(value);
            }
        }
    }
}
