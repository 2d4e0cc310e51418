using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    /// <summary>
    /// Fills the type caches and the type choice lists of the configuration windows.
    /// </summary>
    public static class DefaultSettingsUtilities
    {
        /// <summary>
        /// The key of the "none" entry of a type list; it is no UniqueId of any element.
        /// </summary>
        public const string NoneKey = "-1";

        /// <summary>
        /// Collects the member types of the document: the structural framing types, or, for
        /// details, the generic model types. Types of every material are kept when
        /// includeAllMaterials is set; else only those of the current tool's material (and of no
        /// material).
        /// </summary>
        public static BeamTypesCahce InitMaterialClassTypes(Document doc, bool includeAllMaterials, bool framingTypes)
        {
            var cache = new BeamTypesCahce();
            if (doc == null)
            {
                return cache;
            }
            var category = framingTypes ? BuiltInCategory.OST_StructuralFraming : BuiltInCategory.OST_GenericModel;
            if (includeAllMaterials)
            {
                cache.Fill(doc, category);
                return cache;
            }
            var all = new BeamTypesCahce();
            all.Fill(doc, category);
            var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            foreach (var symbol in all.GetTypes(mt).Concat(all.GetTypes(StructuralMaterialType.Undefined)))
            {
                cache.Add(symbol, mt);
            }
            return cache;
        }

        /// <summary>
        /// Puts the types of the material into the choice list of the rule (key: UniqueId, text:
        /// "family: type"). Families whose name contains familyFilter come first; with strict set
        /// only they are offered. With addNone a "none" entry leads the list. The cache is filled
        /// from the document when it is null or empty.
        /// </summary>
        public static void FillBeamTypes(Document doc, TypesFilter typesFilter, BeamTypesCahce beamCache,
            StructuralMaterialType mt, RuleParameterExtended rule, string familyFilter, ConfigurationType ct,
            bool strict, bool addNone = true)
        {
            if (rule == null)
            {
                return;
            }
            if (beamCache == null)
            {
                beamCache = InitMaterialClassTypes(doc, true, true);
            }
            beamCache.LastSeenTypesFilter = typesFilter;

            List<FamilySymbol> types = beamCache.GetTypes(mt);
            if (types.Count == 0 && mt != StructuralMaterialType.Undefined)
            {
                // Families without a structural material are offered for every material.
                types = beamCache.GetTypes(StructuralMaterialType.Undefined);
            }
            if (types.Count == 0 && doc != null)
            {
                beamCache = InitMaterialClassTypes(doc, true, true);
                types = beamCache.GetTypes(mt);
            }

            IEnumerable<FamilySymbol> ordered = types;
            if (!string.IsNullOrEmpty(familyFilter))
            {
                var matching = types.Where(x => ContainsIgnoreCase(x.FamilyName, familyFilter)).ToList();
                ordered = strict ? matching : matching.Concat(types.Where(x => !matching.Contains(x)));
            }

            if (addNone && rule.KeyValues.All(x => x.Key != NoneKey))
            {
                rule.AddKeyValue(NoneKey, Ac.Mui.Localization.GetString("globalListItemNone", "-- None --"));
            }
            foreach (FamilySymbol symbol in ordered)
            {
                if (rule.KeyValues.Any(x => x.Key == symbol.UniqueId))
                {
                    continue;
                }
                rule.AddKeyValue(symbol.UniqueId, symbol.FamilyName + ": " + symbol.Name);
            }
        }

        private static bool ContainsIgnoreCase(string text, string part)
        {
            return text != null && text.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }
    }
}
