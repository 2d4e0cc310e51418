/*
 * Holds a framing preset that is saved as XML and read back, and checks that every framing type
 * the preset names exists in the open Revit project. Persist, DeleteFile and Deserialize work on a
 * file named by ConfigurationFileName. Persist and DeleteFile place it under the application data
 * tool folder or, when USE_LIBRARY is set, under the repository path. After a load,
 * ReInitMaterialClass copies the common material class onto bracing, noggings and studs.
 * IsAllTypesValid assigns family types by one of two routes, and both end in IsAllTypesFixed,
 * which logs missing types under this preset's GUID and reports whether any remain. Most failures
 * are caught and become false, null or no action.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.LayeredConfigs;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.FramingExtensions4D.Forms.FramingMissingTypes;
using MideLia.Repository.Configuration;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Utilities.AppDomainUtils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using static MideLia.Revit.FramingExtensions4D.FramingJoins.FrameEndTypeUtils;
using static MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType;
using static MideLia.Utilities.AppDomainUtils.ApplicationData;
using WallJoinType = MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes.WallJoinType;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Registers DefaultFrameInfo with XmlSerializer, so that type is known when this class is
    /// serialized or deserialized.
    /// </summary>
    [XmlInclude(typeof(DefaultFrameInfo))]
    public class FrameConfigurationInfo : DefaultFrameInfo, IXmlConfigurationBase
    {
        /// <summary>
        /// Static and writable, so one switch moves the storage folder for every instance at once.
        /// Deserialize is not affected, because its caller passes a full path.
        /// </summary>
        public static bool USE_LIBRARY = true;

        /// <summary>
        /// Serialized with the preset, and it is the key under which missing types are logged and
        /// cleared in FramingMissingTypesErrorLoger.
        /// </summary>
        public string GUID { get => _GUID; set => this._GUID = value; }

        /// <summary>
        /// Used until a name is given; the one-argument constructor and Persist with a name both
        /// replace it with name + ".xml".
        /// </summary>
        private string _configurationFileName = "XXX.xml";
        private string _configurationName = "";
        /// <summary>
        /// Each new instance draws a fresh random GUID. Deserialization then overwrites it through
        /// the public GUID property with the stored value, so a reloaded preset keeps its identity.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();

        private bool _isValid = false;

        /// <summary>
        /// Excluded from the XML, so it is false after every load until some caller sets it;
        /// nothing in this class sets it.
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get
            {
                return _isValid;
            }

            set
            {
                _isValid = value;
            }
        }

        private bool _isPedefinedConfig = false;

        /// <summary>
        /// Unlike IsValid, this flag is written to and read from the XML.
        /// </summary>
        public bool IsPedefinedConfig
        {
            get { return _isPedefinedConfig; }
            set { _isPedefinedConfig = value; }
        }

        public string ConfigurationName
        {
            get => _configurationName; set
            {
                _configurationName = value;
            }
        }

        public string ConfigurationFileName
        {
            get => _configurationFileName; set
            {
                _configurationFileName = value;
            }
        }
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; it leaves the defaults "XXX.xml", an
        /// empty name and a new GUID.
        /// </summary>
        public FrameConfigurationInfo() { }

        /// <summary>
        /// The name is used as given, so "Wall A" becomes the file "Wall A.xml". Characters that
        /// are invalid in file names are not filtered out here.
        /// </summary>
        public FrameConfigurationInfo(string configurationName)
        {
            _configurationName = configurationName;
            _configurationFileName = configurationName + ".xml";
        }

        /// <summary>
        /// With no name given, the file is saved under the current ConfigurationFileName. With a
        /// name, the preset is renamed first and saved under the new file name, and the old file
        /// stays in place. The placeholder name "Select Configuration" is never written in either
        /// case. A save that fails throws.
        /// </summary>
        public void Persist(string configurationName = "")
        {
            // An empty or whitespace argument saves in place, under the file name the preset
            // already has.
            if (string.IsNullOrWhiteSpace(configurationName))
            {
                // The application data path is always computed, but it is used only when
                // USE_LIBRARY is false; otherwise both values are replaced just below.
                var folderConfigs = GetFolderNameInFolder("configs", GetApplicationDataAndToolFolder());

                var fullFileName = System.IO.Path.Combine(folderConfigs, ConfigurationFileName);

                if (USE_LIBRARY)
                {
                    // The same argument, true, is passed at every call to
                    // GetConfigurationsRepositoryPath in this class, so Persist, DeleteFile and
                    // the repository agree on one folder.
                    folderConfigs = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                    fullFileName = System.IO.Path.Combine(folderConfigs, ConfigurationFileName);
                }

                // The test is on the file name, which for a name-built preset is the name plus
                // ".xml".
                if (this.ConfigurationFileName != "Select Configuration.xml")
                    ApplicationData.SerializeXmlWithPath(this, fullFileName);
            }
            else if (configurationName != "Select Configuration")
            {
                // Both properties change before the write, so if serialization throws the object
                // still carries the new name while no new file exists.
                ConfigurationName = configurationName;
                ConfigurationFileName = configurationName + ".xml";

                var folderConfigs = GetFolderNameInFolder("configs", GetApplicationDataAndToolFolder());

                var fullFileName = System.IO.Path.Combine(folderConfigs, ConfigurationFileName);

                if (USE_LIBRARY)
                {
                    folderConfigs = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                    fullFileName = System.IO.Path.Combine(folderConfigs, ConfigurationFileName);
                }

                ApplicationData.SerializeXmlWithPath(this, fullFileName);
            }
        }

        /// <summary>
        /// Builds the same two candidate paths as Persist and deletes whichever USE_LIBRARY
        /// selects. Every error is swallowed, so the caller cannot tell whether the file is gone.
        /// </summary>
        public void DeleteFile()
        {
            try
            {
                string appdata = GetApplicationDataAndToolFolder();

                // The fallback is the "configs" subfolder of the tool folder, joined directly
                // rather than through GetFolderNameInFolder as in Persist.
                string fullFileName = System.IO.Path.Combine(appdata, "configs", ConfigurationFileName);

                if (USE_LIBRARY)
                {
                    appdata = WallPlusConfigRepository.GetConfigurationsRepositoryPath(true);
                    fullFileName = System.IO.Path.Combine(appdata, ConfigurationFileName);
                }

                ApplicationData.DeleteFileByFullPath(fullFileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null both when loading throws and when the result is not a
        /// FrameConfigurationInfo. Material classes are re-spread only on a successful load.
        /// </summary>
        public static FrameConfigurationInfo Deserialize(string fullFileName)
        {
            try
            {
                var xmlConfig = ApplicationData.DeserializeXmlFromPath(typeof(FrameConfigurationInfo), fullFileName, false) as FrameConfigurationInfo;

                if (xmlConfig != null)
                {
                    ReInitMaterialClass(xmlConfig);
                }

                return xmlConfig;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Copies DefaultCommonFramingSettings.MaterialClass onto every dependent setting; for
        /// example, a class of 2 ends up on bracing, corner bracing, the bracing group, all three
        /// nogging lists, the vertical free nogging and the vertical studs. The assignments run in
        /// order, so a null setting stops the rest of the assignments. The exception is swallowed,
        /// and the settings before that point keep the new value.
        /// </summary>
        public static void ReInitMaterialClass(FrameConfigurationInfo c)
        {
            try
            {
                int material = c.DefaultCommonFramingSettings.MaterialClass;

                c.DefaultBracingInfo.MaterialClass = material;
                c.DefaultCornerBracingInfo.MaterialClass = material;
                c.DefaultBracingGroupSettings.MaterialClass = material;

                c.GetStandardNoggingsInfos().ForEach(x => x.MaterialClass = material);
                c.GetVerticalNoggingsInfos().ForEach(x => x.MaterialClass = material);
                c.GetCutOpeningNoggingsInfos().ForEach(x => x.MaterialClass = material);

                c.DefaultVerticalFreeNoggingInfo.MaterialClass = material;
                c.DefaultVerticalStudsInfo.MaterialClass = material;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true only when IsAllTypesFixed, reached through either branch, finds no missing
        /// type. Any exception gives false.
        /// </summary>
        public bool IsAllTypesValid(Document doc, BeamTypesCahce beamCache, BeamTypesCahce beamCacheFacebased)
        {
            try
            {
                // In the shared-type mode, one stud symbol and one plate symbol are found once and
                // stamped onto most settings, instead of resolving each setting on its own.
                if (DefaultCommonFramingSettings.UseForAllFramingElements)
                {
                    var typeChecker = new TypesChecker(DefaultWallFrame.Filter);

                    // Undefined is tried first; FindAndSetFamilySymbol then walks the other
                    // material values until one gives a symbol.
                    var materialType = StructuralMaterialType.Undefined;
                    var foundFs = FindAndSetFamilySymbol(beamCache, typeChecker, materialType, DefaultCommonFramingSettings);
                    var foundPlateFs = FindAndSetFamilySymbol(beamCache, typeChecker, materialType, DefaultCommonFramingSettings.HorizontalPlatesTypeInfo);

                    // Cut openings and bracing are not stamped with the shared symbols; they are
                    // resolved by material, once for each enum value in declaration order.
                    foreach (StructuralMaterialType newMatType in Enum.GetValues(typeof(StructuralMaterialType)))
                    {
                        PleaseRefactorMe(beamCache, beamCacheFacebased, newMatType);
                    }

                    // If neither symbol was found, nothing is stamped and IsAllTypesFixed judges
                    // the settings as they currently stand.
                    if (foundFs != null || foundPlateFs != null)
                    {
                        if (foundFs != null)
                        {
                            CheckTypeUtils.SetType(DefaultCommonFramingSettings, foundFs, true);
                            CheckTypeUtils.SetType(DefaultVerticalStudsInfo, foundFs, true);
                            CheckTypeUtils.SetType(DefaultVerticalStudsInfo.Block, foundFs, true);
                            
                            // Every frame end join connection gets the stud symbol as well.
                            foreach (var connection in DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs())
                            {
                                CheckTypeUtils.SetTypeConnection(connection, foundFs, true);
                            }

                            CheckTypeUtils.SetType(RidgeSettings?.SteppedTopPlateRidge?.Block, foundFs, true);
                            CheckTypeUtils.SetType(RidgeSettings?.SimpleTopPlateRidge?.Block, foundFs, true);
                            CheckTypeUtils.SetType(RidgeSettings?.CrippleTopPlateRidge?.Block, foundFs, true);

                            CheckTypeUtils.SetType(RidgeSettings?.SteppedBottomPlateRidge?.Block, foundFs, true);
                            CheckTypeUtils.SetType(RidgeSettings?.SimpleBottomPlateRidge?.Block, foundFs, true);
                            CheckTypeUtils.SetType(RidgeSettings?.CrippledBottomPlateRidge?.Block, foundFs, true);


                            // The ridge settings are resolved by the type checker with the
                            // Undefined material after their blocks have received the stud symbol.
                            typeChecker.FindAndSetType(RidgeSettings, beamCache, materialType);

                            // These vertical nogging settings take the plate symbol, but this code
                            // runs only inside the stud-symbol branch.
                            CheckTypeUtils.SetType(DefaultVerticalFreeNoggingInfo, foundPlateFs, true);

                            VerticalNoggingsConfiguration?.Noggings?.ForEach(ns => CheckTypeUtils.SetType(ns?.Block?.Block, foundPlateFs, true));
                        }

                        // The plates, pads, covers and horizontal noggings take the plate symbol
                        // whenever one was found, whether or not a stud symbol was.
                        if (foundPlateFs != null)
                        {
                            CheckTypeUtils.SetType(DefaultCommonFramingSettings.HorizontalPlatesTypeInfo, foundPlateFs, true);
                            CheckTypeUtils.SetType(BottomPlateSettings.Block, foundPlateFs, true);
                            CheckTypeUtils.SetType(BottomPadSettings.Block, foundPlateFs, true);

                            CheckTypeUtils.SetType(TopCoverSettings.Block, foundPlateFs, true);
                            CheckTypeUtils.SetType(TopPlateSettings.Block, foundPlateFs, true);

                            NoggingsConfiguration?.Noggings?.ForEach(ns => CheckTypeUtils.SetType(ns?.Block?.Block, foundPlateFs, true));
                        }
                    }

                    return IsAllTypesFixed();
                }
                else
                {
                    // Materials are tried in the order Wood, Steel, PrecastConcrete, Undefined,
                    // and the first pass that IsAllTypesFixed accepts ends the search. Each pass
                    // starts from the settings as the previous pass left them.
                    if (FindAllAssignAllTypes(beamCache, StructuralMaterialType.Wood))
                    {
                        return true;
                    }

                    if (FindAllAssignAllTypes(beamCache, StructuralMaterialType.Steel))
                    {
                        return true;
                    }

                    if (FindAllAssignAllTypes(beamCache, StructuralMaterialType.PrecastConcrete))
                    {
                        return true;
                    }

                    if (FindAllAssignAllTypes(beamCache, StructuralMaterialType.Undefined))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            // Reached when all four material passes fail or when an exception escapes either
            // branch.
            return false;
        }

        /// <summary>
        /// Tries the requested material, then each StructuralMaterialType in declaration order, and
        /// returns the first non-null symbol. If, for example, Undefined yields nothing, the next
        /// value that yields a symbol wins. Null means no material matched.
        /// </summary>
        private FamilySymbol FindAndSetFamilySymbol(BeamTypesCahce beamCache, TypesChecker typeChecker, StructuralMaterialType materialType, CommonTypeInfoBase commonTypeInfo)
        {
            var foundFs = typeChecker.FindAndSetType(beamCache, materialType, commonTypeInfo, true);

            if (foundFs == null)
            {
                foreach (StructuralMaterialType newMatType in Enum.GetValues(typeof(StructuralMaterialType)))
                {
                    foundFs = typeChecker.FindAndSetType(beamCache, newMatType, commonTypeInfo, true);

                    if (foundFs != null)
                    {
                        break;
                    }
                }
            }

            return foundFs;
        }

        /// <summary>
        /// Resolves the cut-opening default, its nogging blocks and the three bracing settings for
        /// one material. Only the horizontal bracing type has its own guard. A failure in an
        /// earlier step propagates to IsAllTypesValid, whose catch turns it into false.
        /// </summary>
        private void PleaseRefactorMe(BeamTypesCahce beamCache, BeamTypesCahce beamCacheFacebased, StructuralMaterialType newMatType)
        {
            var typeChecker = new TypesChecker(DefaultWallFrame.Filter);

            typeChecker.FindAndSetType(beamCache, newMatType, DefaultCutOpeningsInfo, true);

            CutOpeningsConfiguration?.Noggings?.ForEach(ns => typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, newMatType));

            typeChecker.FindAndSetType(beamCache, newMatType, DefaultBracingInfo, true);
            typeChecker.FindAndSetType(beamCache, newMatType, DefaultCornerBracingInfo, true);
            typeChecker.FindAndSetType(beamCache, newMatType, DefaultBracingGroupSettings, true);
            // A failure on the horizontal bracing type alone is ignored, so it does not abort the
            // material loop in IsAllTypesValid.
            try
            {
                typeChecker.FindAndSetType(beamCache, newMatType, DefaultBracingGroupSettings.HorizontalType, true);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Tries to give every framing setting a type of one material, then asks IsAllTypesFixed
        /// whether anything is still missing. An exception in an unguarded step skips the remaining
        /// steps and gives false.
        /// </summary>
        private bool FindAllAssignAllTypes(BeamTypesCahce beamCache, StructuralMaterialType materialType)
        {
            try
            {
                var typeChecker = new TypesChecker(DefaultWallFrame.Filter);

                typeChecker.FindAndSetType(beamCache, materialType, DefaultCommonFramingSettings, true);

                // Guarded on its own, so a failure on the horizontal plate type still lets the
                // remaining settings be resolved.
                try
                {
                    typeChecker.FindAndSetType(beamCache, materialType, DefaultCommonFramingSettings.HorizontalPlatesTypeInfo, true);
                }
                catch
                {
                }

                typeChecker.FindAndSetType(BottomPlateSettings.Block, beamCache, materialType);
                typeChecker.FindAndSetType(BottomPadSettings.Block, beamCache, materialType);

                typeChecker.FindAndSetType(TopPlateSettings.Block, beamCache, materialType);
                typeChecker.FindAndSetType(TopCoverSettings.Block, beamCache, materialType);

                NoggingsConfiguration?.Noggings?.ForEach(ns => typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType));

                VerticalNoggingsConfiguration?.Noggings?.ForEach(ns => typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType));

                CutOpeningsConfiguration?.Noggings?.ForEach(ns => typeChecker.FindAndSetType(ns?.Block?.Block, beamCache, materialType));

                typeChecker.FindAndSetType(beamCache, materialType, DefaultVerticalFreeNoggingInfo, true);
                typeChecker.FindAndSetType(beamCache, materialType, DefaultVerticalStudsInfo, true);
                typeChecker.FindAndSetType(DefaultVerticalStudsInfo.Block, beamCache, materialType);

                // Each frame end join connection is resolved with this preset passed in, so the
                // checker can read from the whole configuration.
                foreach (var conConfig in DefaultWallFrame.GetAllFrameEndJoinsConnectionConfigs())
                {
                    typeChecker.FindAndSetType(this, conConfig, beamCache, materialType);
                }

                typeChecker.FindAndSetType(RidgeSettings, beamCache, materialType);

                typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingInfo, false);

                typeChecker.FindAndSetType(beamCache, materialType, DefaultCornerBracingInfo, false);

                // The horizontal bracing type is guarded in the same way as in the shared-type
                // route.
                try
                {
                    typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingGroupSettings.HorizontalType, false);
                }
                catch
                {
                }

                typeChecker.FindAndSetType(beamCache, materialType, DefaultBracingGroupSettings, false);

                return IsAllTypesFixed();
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Collects three groups: the plain type infos, the custom join connections that apply, and
        /// the custom connection blocks. Old log entries for this GUID are cleared, then every
        /// missing type is logged, and a second pass returns false at the first missing one.
        /// Logging first keeps the log complete even though the answer stops early.
        /// </summary>
        private bool IsAllTypesFixed()
        {
            // These six infos must each have their type in the project. An entry that is null is
            // skipped by both the logging pass and the validity pass.
            var commonTypeInfoBases = new List<CommonTypeInfoBase>()
                        {
                            DefaultCommonFramingSettings,
                            DefaultCommonFramingSettings.HorizontalPlatesTypeInfo,
                            DefaultVerticalFreeNoggingInfo,
                            DefaultBracingInfo,
                            DefaultCornerBracingInfo,
                            DefaultBracingGroupSettings
                        };

            // Wall presets check these thirteen join types; floor or roof mode narrows the list to
            // F and FTS.
            var joinTypes = new List<WallJoinType>()
                        {
                            L, LI, V, VFE, VFI, VI, F, FTS, FLI, FLE, FE, FS, FTI
                        };

            // GLOBAL_STATE is shared application state, so the same preset can be judged
            // differently depending on the current mode.
            if (GLOBAL_STATE.IsFloorRoof())
            {
                joinTypes = new List<WallJoinType>()
                            {
                                F, FTS, 
                            };
            }

            var conConfigBases = new List<RotatableConnectionBase>();

            foreach (var joinType in joinTypes)
            {
                // Only joins that have a connection config and a custom end type are kept, because
                // only custom joins carry item lists with types to check.
                var con = EndFrameSegment.PickConnectionConfigFromDefaultConfiguration(DefaultWallFrame, joinType);

                if (con != null)
                {
                    var frameEndType = DefaultWallFrame.GetFrameEndType(joinType);

                    if (frameEndType.IsCustomJoin())
                    {
                        conConfigBases.Add(con);
                    }
                }
            }

            // The T connection is checked only for walls, and only when its join type is custom.
            if (!GLOBAL_STATE.IsFloorRoof() && DefaultWallFrame.TJoinType.IsCustomJoin())
            {
                conConfigBases.Add(DefaultWallFrame.TConnectionConfig);
            }

            var customConBases = new List<CustomConnectionBase>();

            if (RidgeSettings?.SteppedTopPlateRidge?.Block != null)
            {
                customConBases.Add(RidgeSettings.SteppedTopPlateRidge.Block);
            }

            if (RidgeSettings?.SimpleTopPlateRidge?.Block != null)
            {
                customConBases.Add(RidgeSettings.SimpleTopPlateRidge.Block);
            }

            if (RidgeSettings?.CrippleTopPlateRidge?.Block != null)
            {
                customConBases.Add(RidgeSettings.CrippleTopPlateRidge.Block);
            }

            if (RidgeSettings?.SteppedBottomPlateRidge?.Block != null)
            {
                customConBases.Add(RidgeSettings.SteppedBottomPlateRidge.Block);
            }

            if (RidgeSettings?.SimpleBottomPlateRidge?.Block != null)
            {
                customConBases.Add(RidgeSettings.SimpleBottomPlateRidge.Block);
            }

            if (RidgeSettings?.CrippledBottomPlateRidge?.Block != null)
            {
                customConBases.Add(RidgeSettings.CrippledBottomPlateRidge.Block);
            }

            if (DefaultVerticalStudsInfo.Block != null)
            {
                customConBases.Add(DefaultVerticalStudsInfo.Block);
            }

            // A preset with no horizontal or vertical nogging list adds nothing here.
            customConBases.AddRange(NoggingsConfiguration?.Noggings?.Where(x => x.Block?.Block != null).Select(x => x.Block.Block) ?? Enumerable.Empty<CustomConnectionBase>());
            customConBases.AddRange(VerticalNoggingsConfiguration?.Noggings?.Where(x => x.Block?.Block != null).Select(x => x.Block.Block) ?? Enumerable.Empty<CustomConnectionBase>());

            // These four blocks are added without a null test; the loops below skip null entries
            // through the null-conditional checks.
            customConBases.Add(BottomPlateSettings.Block);
            customConBases.Add(BottomPadSettings.Block);

            customConBases.Add(TopPlateSettings.Block);
            customConBases.Add(TopCoverSettings.Block);

            // Clearing the earlier entries for this GUID keeps repeated checks from piling up
            // duplicate log items. A failure here is ignored.
            try
            {
                FramingMissingTypesErrorLoger.LogItems.RemoveAll(x => x.FramingUid == this.GUID);
            }
            catch
            {
            }

            // Logging pass: records every missing type across all three groups without stopping
            // early.
            foreach (CommonTypeInfoBase commonTypeInfo in commonTypeInfoBases)
            {
                if (commonTypeInfo != null && !commonTypeInfo.IsTypeFoundInCurrentProject)
                {
                    Log(commonTypeInfo);
                }
            }

            foreach (RotatableConnectionBase con in conConfigBases)
            {
                if (con?.CustomConnection != null)
                {
                    if (con.CustomConnection.Definition?.Items != null)
                    {
                        foreach (CustomJoinItemWithType item in con.CustomConnection.Definition.Items)
                        {
                            if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                            {
                                Log(item.TypeDefinition);
                            }
                        }
                    }
                }
            }

            foreach (CustomConnectionBase customConnectionBase in customConBases)
            {
                if (customConnectionBase?.Definition?.Items != null)
                {
                    foreach (CustomJoinItemWithType item in customConnectionBase.Definition.Items)
                    {
                        if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                        {
                            Log(item.TypeDefinition);
                        }
                    }
                }
            }

            // Deciding pass: it uses the same groups and conditions as the logging pass, so it
            // returns true exactly when nothing was logged in this call.
            foreach (CommonTypeInfoBase commonTypeInfo in commonTypeInfoBases)
            {
                if (commonTypeInfo != null)
                {
                    if (!commonTypeInfo.IsTypeFoundInCurrentProject)
                    {
                        return false;
                    }
                }
            }

            foreach (RotatableConnectionBase con in conConfigBases)
            {
                if (con?.CustomConnection != null)
                {
                    if (con.CustomConnection.Definition?.Items != null)
                    {
                        foreach (CustomJoinItemWithType item in con.CustomConnection.Definition.Items)
                        {
                            if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                            {
                                return false;
                            }
                        }
                    }
                }
            }

            foreach (CustomConnectionBase customConnectionBase in customConBases)
            {
                if (customConnectionBase?.Definition?.Items != null)
                {
                    foreach (CustomJoinItemWithType item in customConnectionBase.Definition.Items)
                    {
                        if (item.TypeDefinition != null && !item.TypeDefinition.FoundInCurrentProject)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Logs one missing type info under this preset's GUID. For family "Stud" and type "90x45"
        /// the message is 'Stud: 90x45' followed by the localized text for the key, for which the
        /// code supplies English wording. Null input and errors are ignored.
        /// </summary>
        public void Log(CommonTypeInfoBase commonTypeInfo)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    var notFound = Ac.Mui.Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    var typeName = $"'{commonTypeInfo.TypeFamilyName}: {commonTypeInfo.TypeName}' {notFound}";
                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, this.GUID, typeName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same message format for the item types inside custom joins and blocks, which are logged
        /// as SerializedTypeByDepth rather than CommonTypeInfoBase.
        /// </summary>
        public void Log(SerializedTypeByDepth commonTypeInfo)
        {
            try
            {
                if (commonTypeInfo != null)
                {
                    var notFound = Ac.Mui.Localization.GetString("warningNotFoundInCurrentProject", "not found in current project.");
                    var typeName = $"'{commonTypeInfo.TypeFamilyName}: {commonTypeInfo.TypeName}' {notFound}";
                    FramingMissingTypesErrorLoger.Log(commonTypeInfo, this.GUID, typeName);
                }
            }
            catch
            {
            }
        }
    }
}
