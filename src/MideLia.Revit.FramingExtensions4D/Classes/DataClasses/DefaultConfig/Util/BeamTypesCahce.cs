using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    /// <summary>
    /// The member types (family symbols) of a document, grouped by the structural material of their
    /// family, so the configuration windows and the type checks do not collect them again and
    /// again. Undefined as material means every material.
    /// </summary>
    public class BeamTypesCahce
    {
        private readonly Dictionary<StructuralMaterialType, List<FamilySymbol>> _types =
            new Dictionary<StructuralMaterialType, List<FamilySymbol>>();

        /// <summary>
        /// The type filter last used to list types from this cache.
        /// </summary>
        public TypesFilter LastSeenTypesFilter { get; set; }

        /// <summary>
        /// Collects the family symbols of the category in the document, each under its family's
        /// structural material.
        /// </summary>
        public void Fill(Document doc, BuiltInCategory category)
        {
            if (doc == null)
            {
                return;
            }
            var symbols = new FilteredElementCollector(doc)
                .OfClass(typeof(FamilySymbol))
                .OfCategory(category)
                .Cast<FamilySymbol>();
            foreach (FamilySymbol symbol in symbols)
            {
                Add(symbol, GetMaterial(symbol));
            }
        }

        public void Add(FamilySymbol symbol, StructuralMaterialType materialType)
        {
            if (symbol == null)
            {
                return;
            }
            if (!_types.TryGetValue(materialType, out List<FamilySymbol> list))
            {
                list = new List<FamilySymbol>();
                _types[materialType] = list;
            }
            if (!list.Any(x => x.Id.IntegerValue == symbol.Id.IntegerValue))
            {
                list.Add(symbol);
            }
        }

        /// <summary>
        /// The types of the material (of all materials for Undefined), ordered by family and type
        /// name.
        /// </summary>
        public List<FamilySymbol> GetTypes(StructuralMaterialType materialType)
        {
            IEnumerable<FamilySymbol> result;
            if (materialType == StructuralMaterialType.Undefined)
            {
                result = _types.Values.SelectMany(x => x).GroupBy(x => x.Id.IntegerValue).Select(x => x.First());
            }
            else
            {
                result = _types.TryGetValue(materialType, out List<FamilySymbol> list) ? list : Enumerable.Empty<FamilySymbol>();
            }
            return result.Where(x => x.IsValidObject)
                .OrderBy(x => x.FamilyName)
                .ThenBy(x => x.Name)
                .ToList();
        }

        public FamilySymbol FindByUniqueId(StructuralMaterialType materialType, string uniqueId)
        {
            if (string.IsNullOrWhiteSpace(uniqueId))
            {
                return null;
            }
            return GetTypes(materialType).FirstOrDefault(x => x.UniqueId == uniqueId);
        }

        public FamilySymbol FindByName(StructuralMaterialType materialType, string familyName, string typeName)
        {
            return GetTypes(materialType).FirstOrDefault(x => x.FamilyName == familyName && x.Name == typeName);
        }

        private static StructuralMaterialType GetMaterial(FamilySymbol symbol)
        {
            try
            {
                return symbol.Family.StructuralMaterialType;
            }
            catch
            {
                return StructuralMaterialType.Undefined;
            }
        }
    }
}
