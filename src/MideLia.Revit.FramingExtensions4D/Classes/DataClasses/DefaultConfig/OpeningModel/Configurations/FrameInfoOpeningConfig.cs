/*
 * Stores one opening framing configuration as an XML file and checks that the framing types it
 * references exist in a beam-type cache. GetPath turns a FrameConfigurationData into a folder: it
 * prefers the configuration name found by GUID in the cached repository, then adds a bearing or
 * non-bearing subfolder. Persist and Get write and read <name>.xml in that folder.
 * IsAllOpeningTypesValid first drops earlier missing-type log entries for this configuration's
 * GUID, then runs a TypesChecker over the single-type fields and the layered and custom type
 * lists, and finally logs each custom item whose type was not found in the project under that same
 * GUID.
 */
using MideLia.Repository.Configuration;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using MideLia.Utilities.AppDomainUtils;
using MideLia.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using MideLia.Revit.FramingExtensions4D.Classes.Joins;
using MideLia.CommonControls.Filtering.Implementations.BuildInFilters;
using MideLia.CommonControls.Filtering.Implementations.Persistance;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations
{
    public class FrameInfoOpeningConfig : DefaultOpeningFrameInfoBase, IXmlConfigurationBaseWithConfigurationData<FrameInfoOpeningConfig>
    {
        #region Fields

        /// <summary>
        /// Backing field for MeterialType; a new configuration is wood until a material is set.
        /// </summary>
        private StructuralMaterialType meterialType = StructuralMaterialType.Wood;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Runtime flag only; it is not written to the XML file.
        /// </summary>
        [XmlIgnore]
        public bool IsValid { get => _isValid; set => _isValid = value; }

        bool _isValid;

        WallOpeningType _openingType;

        BearingType _frameHostBearingType;

        public BearingType FrameHostBearingType
        {
            get { return _frameHostBearingType; }
            set { _frameHostBearingType = value; }
        }

        public StructuralMaterialType MeterialType
        {
            get { return meterialType; }
            set { meterialType = value; }
        }

        private string _configurationName = "";

        /// <summary>
        /// Each new instance gets a fresh GUID. Because GUID is a public read/write property, it is
        /// written to XML, and a deserialized configuration takes back the stored value through the
        /// setter.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();

        /// <summary>
        /// Not serialized, so it must be set again after Get or Persist returns a deserialized
        /// instance.
        /// </summary>
        [XmlIgnore]
        public ConfigurationType CT;

        bool _IsPedefinedConfig = false;

        public string GUID
        {
            get
            {
                return _GUID;
            }
            set
            {
                _GUID = value;
            }
        }

        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }

        public bool IsPedefinedConfig
        {
            get
            {
                return _IsPedefinedConfig;
            }
            set
            {
                _IsPedefinedConfig = value;
            }
        }

        public WallOpeningType OpeningType { get => _openingType; set => _openingType = value; }

        #endregion Properties

        #region Constructors

        public FrameInfoOpeningConfig()
        { }

        /// <summary>
        /// When ConfigurationGUID is set, the name comes from the cached repository entry with that
        /// GUID, so a configuration that was renamed still maps to its current folder. If there is
        /// no match, First throws, the exception is caught, and the name stored in confData is used
        /// instead.
        /// </summary>
        public static string GetPath(FrameConfigurationData confData, bool createDirectoryIfNotExists = true)
        {
            var confName = confData.ConfigurationName;
            try
            {
                if (!string.IsNullOrWhiteSpace(confData.ConfigurationGUID))
                {
                    var fc = WallPlusConfigRepository.GetCachedConfigurationsRepository(true).Configurations.First(x => x.Item.GUID == confData.ConfigurationGUID);
                    confName = fc.Item.ConfigurationName;
                }
            }
            catch
            {

            }

            return GetPath(confName, confData.BearingTypeOf, createDirectoryIfNotExists);
        }

        /// <summary>
        /// Builds &lt;framing configurations root&gt;/&lt;configurationName&gt;/&lt;subfolder&gt;.
        /// Only BearingType.NonBearing selects "Non-bearing Walls"; every other value selects
        /// "Bearing Walls". With createDirectoryIfNotExists false, the path is still returned even
        /// if the folder does not exist.
        /// </summary>
        private static string GetPath(string configurationName, BearingType bearingType, bool createDirectoryIfNotExists = true)
        {
            var c = System.IO.Path.Combine(ConfigurationRepositoryPathUtils.GetPathToFramingConfigurations(), configurationName);
            var bearingSubfolderName = "Bearing Walls";
            if (bearingType == BearingType.NonBearing)
                bearingSubfolderName = "Non-bearing Walls";


            var res = System.IO.Path.Combine(c, bearingSubfolderName);
            if (!Directory.Exists(res))
            {
                if (createDirectoryIfNotExists)
                {
                    Directory.CreateDirectory(res);
                }
            }

            return res;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Writes this instance as XML into the folder from GetPath. The file is &lt;name&gt;.xml
        /// when name is given, otherwise &lt;ConfigurationName&gt;.xml. The method returns the file
        /// read back only when getPerisitedItemBack is true; in every other case, including any
        /// exception during writing or reading, it returns null.
        /// </summary>
        public FrameInfoOpeningConfig Persist(FrameConfigurationData confData, string name = "", bool getPerisitedItemBack = false)
        {
            try
            {
                var pathToConfigurations = GetPath(confData);

                // GetPath already creates the folder by default; this check covers the case where
                // it is still missing afterwards.
                if (!Directory.Exists(pathToConfigurations))
                {
                    Directory.CreateDirectory(pathToConfigurations);
                }

                var path = "";

                if (string.IsNullOrWhiteSpace(name))
                {
                    path = System.IO.Path.Combine(pathToConfigurations, ConfigurationName + ".xml");
                    ApplicationData.SerializeXmlWithPath(this, path);
                }
                else
                {
                    path = System.IO.Path.Combine(pathToConfigurations, name + ".xml");
                    ApplicationData.SerializeXmlWithPath(this, path);
                }

                if (getPerisitedItemBack)
                {
                    return ApplicationData.DeserializeXmlFromPath(typeof(FrameInfoOpeningConfig), path, false) as FrameInfoOpeningConfig;
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Reads &lt;openingConfigurationName&gt;.xml from the folder for confData. If reading
        /// throws, the caller gets an empty instance flagged
        /// IsEmptyAndInitalizedFromDefaultConstructor rather than an exception. If the deserializer
        /// returns an object of another type, the as cast yields null and that null is returned.
        /// </summary>
        public static FrameInfoOpeningConfig Get(FrameConfigurationData confData, string openingConfigurationName, bool createDirecotryIfNotExists = true)
        {
            try
            {
                var path = Path.Combine(GetPath(confData, createDirecotryIfNotExists), openingConfigurationName + ".xml");
                var config = ApplicationData.DeserializeXmlFromPath(typeof(FrameInfoOpeningConfig), path, false) as FrameInfoOpeningConfig;
                return config;
            }
            catch
            {

            }
            return new FrameInfoOpeningConfig() { IsEmptyAndInitalizedFromDefaultConstructor = true };
        }

        /// <summary>
        /// Runs the full check with the filter the cache last used. Any exception becomes a false
        /// result instead of reaching the caller.
        /// </summary>
        public bool IsAllOpeningTypesValid(StructuralMaterialType materialType, BeamTypesCahce beamCache)
        {

            var res = true;
            try
            {
                return IsAllOpeningTypesValid(beamCache, materialType, beamCache.LastSeenTypesFilter);
            }
            catch
            {
                res = false;
            }
            return res;
        }

        /// <summary>
        /// The result starts true and is ANDed with each custom definition check. Each list is
        /// checked in its own try block, so an exception in one list, such as a null custom type,
        /// skips that list without affecting the others. Only an exception outside those blocks
        /// forces false.
        /// </summary>
        public bool IsAllOpeningTypesValid(BeamTypesCahce beamCache, StructuralMaterialType mt, TypesFilter typeFilter)
        {


            var res = true;
            try
            {
                var typesChecker = new TypesChecker(typeFilter);
                #region REMOVE PREVIUS REPORT  

                // Clears the report entries this configuration logged on an earlier run, so
                // missing types are not listed twice. Entries are matched by GUID, the same key
                // Log writes with.
                try
                {
                    FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == GUID);
                }
                catch
                {
                }
                #endregion REMOVE PREVIUS REPORT

                // isChanged is passed to every CheckType call but is not read afterwards in this
                // method; the checker may rewrite the UID, family and type name fields through the
                // ref arguments.
                var isChanged = false;
                typesChecker.CheckType(beamCache, mt, ref HeaderTypeUID, ref HeaderTypeFamilyName, ref HeaderTypeName, ref isChanged);
                typesChecker.CheckType(beamCache, mt, ref KingStudTypeUID, ref KingTypeFamilyName, ref KingTypeName, ref isChanged);
                typesChecker.CheckType(beamCache, mt, ref TrimmerStudTypeUID, ref TrimmerTypeFamilyName, ref TrimmerTypeName, ref isChanged);
                typesChecker.CheckType(beamCache, mt, ref SillTypeUID, ref SillTypeFamilyName, ref SillTypeName, ref isChanged);

                try
                {
                    // The return value of the check on HeaderTypes is not combined into res; only
                    // the custom header definition's result on the next line is. The same pattern
                    // holds for the top support header, sill and trimmer layered lists.
                    typesChecker.IsAllLayeredTypesValid<SerializedTypeByDepth>(HeaderTypes?.Types, beamCache, mt);
                    res = res & typesChecker.IsAllLayeredTypesValid(CustommHeaderType.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    typesChecker.IsAllLayeredTypesValid<SerializedTypeByDepth>(TopSupportHeaderTypes?.Types, beamCache, mt);
                    res = res & typesChecker.IsAllLayeredTypesValid(CustommTopSupportHeaderType.Definition.Items, beamCache, mt);
                }
                catch
                {

                }
                try
                {
                    typesChecker.IsAllLayeredTypesValid<SerializedTypeByDepth>(SillLayeredTypes?.Types, beamCache, mt);
                    res = res & typesChecker.IsAllLayeredTypesValid(CustomSillType.Definition.Items, beamCache, mt);
                }
                catch
                {


                }
                try
                {
                    res = res & typesChecker.IsAllLayeredTypesValid(CustomKingType.CustomKingTypeLeft.Definition.Items, beamCache, mt);
                }
                catch
                {


                }
                try
                {
                    res = res & typesChecker.IsAllLayeredTypesValid(CustomKingType.CustomKingTypeRight.Definition.Items, beamCache, mt);
                }
                catch
                {


                }
                try
                {
                    typesChecker.IsAllLayeredTypesValid<SerializedTrimmerItem>(TrimmerLayeredTypes?.Types, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    res = res & typesChecker.IsAllLayeredTypesValid(CustomTrimmerType.CustomTypeLeft.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    res = res & typesChecker.IsAllLayeredTypesValid(CustomTrimmerType.CustomTypeRight.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    res = res & typesChecker.IsAllLayeredTypesValid(CustomTopTrimmerType.Left.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    res = res & typesChecker.IsAllLayeredTypesValid(CustomTopTrimmerType.Right.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    res = res & typesChecker.IsAllLayeredTypesValid(CustomBottomTrimmerType.Left.Definition.Items, beamCache, mt);
                }
                catch
                {
                }
                try
                {
                    res = res & typesChecker.IsAllLayeredTypesValid(CustomBottomTrimmerType.Right.Definition.Items, beamCache, mt);
                }
                catch
                {
                }

                // List of custom connections whose items are scanned for logging. A right-hand
                // side is added only when that connection is not symmetrical, so symmetrical pairs
                // are logged from their left side alone.
                List<CustomConnectionBase> checkCons = new List<CustomConnectionBase>() { CustommHeaderType, CustommTopSupportHeaderType, CustomSillType, CustomKingType.CustomKingTypeLeft, CustomTopTrimmerType.Left, CustomBottomTrimmerType.Left, CustomKingType.CustomKingTypeLeft, CustomTrimmerType.CustomTypeLeft };
                if (!CustomKingType.IsSymetrical)
                {
                    checkCons.Add(CustomKingType.CustomKingTypeRight);
                }
                if (!CustomTrimmerType.IsSymetrical)
                {
                    checkCons.Add(CustomTrimmerType.CustomTypeRight);
                }
                if (!CustomTopTrimmerType.IsSymetrical)
                {
                    checkCons.Add(CustomTopTrimmerType.Right);
                }
                if (!CustomBottomTrimmerType.IsSymetrical)
                {
                    checkCons.Add(CustomBottomTrimmerType.Right);
                }

                foreach (var item in checkCons)
                {
                    // Connections or definitions that are null are skipped here, not thrown on, so
                    // a partly filled configuration still gets the rest of its items logged.
                    if (item?.Definition?.Items != null)
                    {
                        foreach (var cIt in item.Definition.Items)
                        {
                            if (cIt.TypeDefinition != null)
                            {
                                // Only items with a type definition that is marked as not found in
                                // the current project produce a log entry.
                                if (!cIt.TypeDefinition.FoundInCurrentProject)
                                {
                                    Log(cIt.TypeDefinition);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Reached only by an exception outside the per-list try blocks, for example from
                // building checkCons when a custom type is null.
                res = false;
            }
            return res;
        }
        /// <summary>
        /// Adds a "'Family: Type' not found in current project." entry, with a localized suffix, to
        /// the missing-types log under this configuration's GUID. A null argument or any failure
        /// while logging adds nothing.
        /// </summary>
        void Log(OriginalTypeInfoNotFoundInCurrentProject originallyKingStudInfoNotFoundInProject)
        {
            try
            {
                if (originallyKingStudInfoNotFoundInProject != null)
                {
                    var log = "'" + originallyKingStudInfoNotFoundInProject.TypeFamilyName + ": " + originallyKingStudInfoNotFoundInProject.TypeName + "' " + Ac.Mui.Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    FramingMissingTypesErrorLoger.Log(originallyKingStudInfoNotFoundInProject, GUID, log);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same message and GUID key as the private overload, but for a serialized type taken by
        /// depth. It is public so that code outside this class can report through it.
        /// </summary>
        public void Log(SerializedTypeByDepth commonTypeInfo)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    var log = "'" + commonTypeInfo.TypeFamilyName + ": " + commonTypeInfo.TypeName + "' " + Ac.Mui.Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, GUID, log);
                }
            }
            catch
            {
            }
        }
        #endregion Methods
    }
}
