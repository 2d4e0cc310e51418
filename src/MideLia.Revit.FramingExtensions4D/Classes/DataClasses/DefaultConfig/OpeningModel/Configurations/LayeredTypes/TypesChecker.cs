using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// Checks that the member types a configuration names are in the project: a type is found by
    /// its UniqueId, or else by its family and type name (a configuration from another project),
    /// in which case the stored UniqueId is corrected.
    /// </summary>
    public class TypesChecker
    {
        public TypesChecker(TypesFilter typesFilter)
        {
            TypesFilter = typesFilter;
        }

        /// <summary>
        /// The type filter of the configuration window the check is made for.
        /// </summary>
        public TypesFilter TypesFilter { get; }

        /// <summary>
        /// The type in the cache (of the material) by UniqueId, else by names, or null.
        /// </summary>
        public FamilySymbol Find(BeamTypesCahce beamCache, StructuralMaterialType mt, string uid, string familyName, string typeName)
        {
            if (beamCache == null)
            {
                return null;
            }
            return beamCache.FindByUniqueId(mt, uid)
                   ?? (string.IsNullOrEmpty(typeName) ? null : beamCache.FindByName(mt, familyName, typeName));
        }

        /// <summary>
        /// True when the type is in the project. A type found by names gets its UniqueId, and the
        /// names follow the project's type; isChanged is set when anything was rewritten (it is
        /// never reset).
        /// </summary>
        public bool CheckType(BeamTypesCahce beamCache, StructuralMaterialType mt, ref string uid, ref string familyName,
            ref string typeName, ref bool isChanged)
        {
            var symbol = Find(beamCache, mt, uid, familyName, typeName);
            if (symbol == null)
            {
                return false;
            }
            if (uid != symbol.UniqueId || familyName != symbol.FamilyName || typeName != symbol.Name)
            {
                uid = symbol.UniqueId;
                familyName = symbol.FamilyName;
                typeName = symbol.Name;
                isChanged = true;
            }
            return true;
        }

        /// <summary>
        /// Checks every layer type of the list (see CheckType); a missing or empty list is valid.
        /// All layers are checked, also after the first missing one.
        /// </summary>
        public bool IsAllLayeredTypesValid<T>(List<T> types, BeamTypesCahce beamCache, StructuralMaterialType mt) where T : SerializedType
        {
            if (types == null)
            {
                return true;
            }
            var result = true;
            foreach (var type in types)
            {
                if (type == null)
                {
                    continue;
                }
                var uid = type.TypeUID;
                var familyName = type.TypeFamilyName;
                var typeName = type.TypeName;
                var changed = false;
                var found = CheckType(beamCache, mt, ref uid, ref familyName, ref typeName, ref changed);
                if (changed)
                {
                    type.TypeFamilyName = familyName;
                    type.TypeName = typeName;
                    type.TypeUID = uid;
                }
                type.FoundInCurrentProject = found;
                result &= found;
            }
            return result;
        }

        /// <summary>
        /// Checks the types of the items of a custom join (see IsAllLayeredTypesValid); items
        /// without a type are skipped.
        /// </summary>
        public bool IsAllLayeredTypesValid(IEnumerable<CustomJoinItemWithType> items, BeamTypesCahce beamCache, StructuralMaterialType mt)
        {
            if (items == null)
            {
                return true;
            }
            return IsAllLayeredTypesValid(items.Where(x => x?.TypeDefinition != null).Select(x => x.TypeDefinition).ToList(), beamCache, mt);
        }

        /// <summary>
        /// Finds the type of the setting (see Find) and writes it into the setting (its size too
        /// when setSize). Returns the type, or null when it is not in the project.
        /// </summary>
        public FamilySymbol FindAndSetType(BeamTypesCahce beamCache, StructuralMaterialType mt, CommonTypeInfoBase typeInfo, bool setSize)
        {
            if (typeInfo == null)
            {
                return null;
            }
            var symbol = Find(beamCache, mt, typeInfo.TypeUID, typeInfo.TypeFamilyName, typeInfo.TypeName);
            if (symbol != null)
            {
                CheckTypeUtils.SetType(typeInfo, symbol, setSize);
            }
            return symbol;
        }

        public FamilySymbol FindAndSetType(CommonTypeInfoBase typeInfo, BeamTypesCahce beamCache, StructuralMaterialType mt)
        {
            return FindAndSetType(beamCache, mt, typeInfo, true);
        }

        /// <summary>
        /// Finds and sets the type of every item of a custom join (see FindAndSetType); returns
        /// false when a type is not in the project.
        /// </summary>
        public bool FindAndSetType(CustomConnectionBase connection, BeamTypesCahce beamCache, StructuralMaterialType mt)
        {
            var result = true;
            foreach (var type in connection?.Definition?.Items?.Where(x => x?.TypeDefinition != null).Select(x => x.TypeDefinition)
                                 ?? Enumerable.Empty<SerializedTypeByDepth>())
            {
                var symbol = Find(beamCache, mt, type.TypeUID, type.TypeFamilyName, type.TypeName);
                if (symbol != null)
                {
                    CheckTypeUtils.SetType(type, symbol, true);
                }
                result &= symbol != null;
            }
            return result;
        }

        /// <summary>
        /// The same for the blocks of all ridge settings.
        /// </summary>
        public void FindAndSetType(FrameRidgeSettings ridges, BeamTypesCahce beamCache, StructuralMaterialType mt)
        {
            if (ridges == null)
            {
                return;
            }
            foreach (var ridge in new[] { ridges.SteppedTopPlateRidge, ridges.SteppedBottomPlateRidge, ridges.SimpleTopPlateRidge,
                         ridges.SimpleBottomPlateRidge, ridges.CrippleTopPlateRidge, ridges.CrippledBottomPlateRidge })
            {
                FindAndSetType(ridge?.Block, beamCache, mt);
            }
        }

        /// <summary>
        /// The same for the custom join of a frame end join; a join whose types are not all in the
        /// project is entered in the missing-types report of the configuration.
        /// </summary>
        public void FindAndSetType(FrameConfigurationInfo config, RotatableConnectionBase connection, BeamTypesCahce beamCache,
            StructuralMaterialType mt)
        {
            if (!FindAndSetType(connection?.CustomConnection, beamCache, mt))
            {
                FramingMissingTypesErrorLoger.Log(connection.CustomConnection, config.GUID,
                    "A type of the custom join " + connection.CustomConnection.Definition.ConfigurationName + " is missing in the project.");
            }
        }
    }
}
