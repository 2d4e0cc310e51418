/*
 * Holds the default framing configuration for walls and serves the framing settings for each
 * opening. Most sub-settings are created lazily on first read. Some are built from global configs,
 * some copy values from a sibling setting, and some are migrated from older settings objects, so
 * reading one property can create others it depends on. Range tables map an opening's width to a
 * stored configuration in a repository. Every lookup ends in a fallback: single openings fall back
 * to a copy of the default opening frame, and joined openings fall back to null. Several lookups
 * read GLOBAL_SETTINGS and change the FrameConfigurationData they are given.
 */
using MideLia.ElementUtils.ReflectionUtils;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Settings;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Linq;
using System.ComponentModel;
using WallBearingTypeOf = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.BearingType;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
    using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
    using MideLia.Revit.WPFStyles.ObservableCollections;
    using Opening;
    using MideLia.Revit.FramingExtensions4D.Classes.Mark.OpeningSettings;
    using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings.ViewModels;
    using DataClasses.Noggings;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Root object that is serialized with XmlSerializer. Properties marked XmlIgnore and
    /// properties whose ShouldSerialize method returns false are left out of the XML. These values
    /// are rebuilt by their lazy getters when they are read after loading.
    /// </summary>
    [XmlInclude(typeof(FrameConfigurationInfo))]
    [XmlInclude(typeof(FrameConfigurationInfo))]
    public class DefaultFrameInfo
    {
        /// <summary>
        /// Backing fields for the lazily created settings. The public getters fill any that are
        /// null, so setting one of these properties to null makes the next read build a fresh
        /// default.
        /// </summary>
        private DefaultWallFrameInfo _defaultWallFrame;
        private WindowOffsetsInfo _defaultWindowOffsets;
        private TopPlateFrameInfo _defaultTopPlateInfo;
        private BottomPlateFrameInfo _defaultBottomPlateInfo;
        private VerticalStudsFrameInfo _defaultVerticalStudsInfo;
        private WallFrameOffsetInfo _defaultWallOffsetsInfo;
        private CommonSettingsBase _defaultWallCommonInfo;
        private CommonFramingSettings _defaultCommonFramingSettings;
        private NoggingInfo _defaultNoggingInfo;
        private NoggingInfo _defaultNoggingInfo2;
        private NoggingInfo _defaultNoggingInfo3;
        private NoggingInfo _defaultNoggingInfo4;
        private NoggingInfo _defaultNoggingInfo5;
        private NoggingInfo _defaultNoggingInfo6;
        private NoggingInfo _defaultNoggingInfo7;
        private NoggingInfo _defaultNoggingInfo8;
        private NoggingInfo _defaultVerticalNoggingInfo;
        private VerticalFreeNogingInfo _defaultVerticalFreeNoggingInfo;
        private BracingInfo _defaultBracingInfo;
        private BracingInfo _defaultCornerBracingInfo;
        private BraceGroupSettings _defaultBracingGroupSettings;
        private NoggingInfo _defaultCutOpeningsInfo;
        private NoggingInfo _defaultHorAdditionalElementInfo;

        /// <summary>
        /// Not created lazily, so this returns null until it is assigned. When a value is present,
        /// InitAdditionaTabs runs on every read, not only on the first.
        /// </summary>
        [XmlIgnore] public NoggingInfo DefaultHorAdditionalElementInfo { get { _defaultHorAdditionalElementInfo?.InitAdditionaTabs(); return _defaultHorAdditionalElementInfo; } set { _defaultHorAdditionalElementInfo = value; } }
        [XmlIgnore] public AdditionalVerticalInfo DefaultVerAdditionalElementInfo { get; set; }
        [XmlIgnore] public VerticalHolesInfo DefaultVerHolesElementInfo { get { return null; } }
        [XmlIgnore] public VerticalHolesInfo DefaultDetailsOnHorizontalElementInfo { get { return null; } }
        [XmlIgnore] public VerticalHolesInfo DefaultDetailsOnStudsJoistsElementInfo { get { return null; } }
        /// <summary>
        /// Built on first read with the NoggingInfo(bool) constructor. It is not written to XML
        /// because ShouldSerializeDefaultCutOpeningsInfo returns false.
        /// </summary>
        public NoggingInfo DefaultCutOpeningsInfo { get { if (_defaultCutOpeningsInfo == null) { _defaultCutOpeningsInfo = new NoggingInfo(true); } return _defaultCutOpeningsInfo; } set { _defaultCutOpeningsInfo = value; } }

        /// <summary>
        /// Older range tables, excluded from XML by XmlIgnore. The width lookups below use only the
        /// OpeningConfigurationRanges fields.
        /// </summary>
        ConfigurationRanges windowOpeningRanges = new ConfigurationRanges(true);
        ConfigurationRanges doorOpeningRanges = new ConfigurationRanges(true);
        ConfigurationRanges systemOpeningRanges = new ConfigurationRanges(true);

        /// <summary>
        /// Per-category width ranges for single openings. Each holds separate BearingWalls and
        /// NonBearingWalls lists, and GetDefaultOpeningFramingSettings chooses between them. They
        /// are created eagerly, so a fresh instance never has null ranges.
        /// </summary>
        OpeningConfigurationRanges _windowOpeningsRanges = new OpeningConfigurationRanges();
        OpeningConfigurationRanges _doorOpeningsRanges = new OpeningConfigurationRanges();
        OpeningConfigurationRanges _systemOpeningsRanges = new OpeningConfigurationRanges();

        /// <summary>
        /// Width ranges for two joined openings. The window-window table is used for every category
        /// other than doors, and the door-window table is used for doors.
        /// </summary>
        OpeningConfigurationRanges _windowWindowJoinRanges = new OpeningConfigurationRanges();
        OpeningConfigurationRanges _doorWindowJoinRanges = new OpeningConfigurationRanges();
        /// <summary>
        /// XmlSerializer needs a public parameterless constructor. It does no work here because
        /// every sub-setting is either initialised at its field or built in its getter.
        /// </summary>
        public DefaultFrameInfo()
        {
        }

        [XmlIgnore]
        public WindowOffsetsInfo DefaultWindowOffsets
        {
            get { return _defaultWindowOffsets; }
            set { _defaultWindowOffsets = value; }
        }

        /// <summary>
        /// Created from CommonFramingSettings.GetConfig on first read. GetFromToJoined reads
        /// STR_TYPE through this property, so a joined-opening lookup can trigger the creation.
        /// </summary>
        public CommonFramingSettings DefaultCommonFramingSettings
        {
            get {
                if (_defaultCommonFramingSettings == null)
                {
                    _defaultCommonFramingSettings = CommonFramingSettings.GetConfig();

                }
                return _defaultCommonFramingSettings; }
            set { _defaultCommonFramingSettings = value; }
        }

        private NoggingsConfiguration _noggingsConfiguration;
        /// <summary>
        /// Built on first read with a reference back to this object. GetStandardNoggingsInfos reads
        /// its Noggings list.
        /// </summary>
        public NoggingsConfiguration NoggingsConfiguration
        {
            get { if (_noggingsConfiguration == null)
                    _noggingsConfiguration = new NoggingsConfiguration(this);
                return _noggingsConfiguration; }
            set { _noggingsConfiguration = value; }
        }

        private NoggingsConfiguration _verticalNoggingsConfiguration;
        /// <summary>
        /// Same type as NoggingsConfiguration, but the constructor's second argument is true.
        /// GetVerticalNoggingsInfos reads this instance.
        /// </summary>
        public NoggingsConfiguration VerticalNoggingsConfiguration
        {
            get
            {
                if (_verticalNoggingsConfiguration == null)
                    _verticalNoggingsConfiguration = new NoggingsConfiguration(this, true);
                return _verticalNoggingsConfiguration;
            }
            set { _verticalNoggingsConfiguration = value; }
        }

        private NoggingsConfiguration _cutOpeningsConfiguration;
        /// <summary>
        /// Built with the second constructor argument false and the third true.
        /// GetCutOpeningNoggingsInfos reads this instance.
        /// </summary>
        public NoggingsConfiguration CutOpeningsConfiguration
        {
            get
            {
                if (_cutOpeningsConfiguration == null)
                    _cutOpeningsConfiguration = new NoggingsConfiguration(this, false, true);
                return _cutOpeningsConfiguration;
            }
            set { _cutOpeningsConfiguration = value; }
        }

        /// <summary>
        /// The base nogging setting. Nogging levels 2 to 8 and the vertical nogging are copied from
        /// it the first time they are read, so changing it afterwards does not affect copies that
        /// already exist.
        /// </summary>
        public NoggingInfo DefaultNoggingInfo
        {
            get { if (_defaultNoggingInfo == null)
                    _defaultNoggingInfo = NoggingInfo.GetConfig();
                return _defaultNoggingInfo; }
            set { _defaultNoggingInfo = value; }
        }

        /// <summary>
        /// XmlSerializer calls ShouldSerialize{Property} before it writes a property. Returning
        /// false keeps DefaultNoggingInfo out of the saved XML. This method and the ones that
        /// follow do the same for levels 2 to 8, the vertical nogging and the cut-openings nogging.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo2()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo3()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo4()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo5()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo6()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo7()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultNoggingInfo8()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultVerticalNoggingInfo()
        {
            return false;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDefaultCutOpeningsInfo()
        {
            return false;
        }

        /// <summary>
        /// On the first read this copies DefaultNoggingInfo with InsertNoggings set to false, so
        /// extra levels start out disabled. StudsType is forced to NoggingStud2 on every read,
        /// which overrides any value that was assigned or loaded. The getters for levels 3 to 8
        /// follow the same pattern.
        /// </summary>
        public NoggingInfo DefaultNoggingInfo2
        {
            get { if (_defaultNoggingInfo2 == null) _defaultNoggingInfo2 = new NoggingInfo(DefaultNoggingInfo) { InsertNoggings = false };
                _defaultNoggingInfo2.StudsType = StudType.NoggingStud2;
                return _defaultNoggingInfo2; }
            set { _defaultNoggingInfo2 = value; }
        }

        public NoggingInfo DefaultNoggingInfo3
        {
            get
            {
                if (_defaultNoggingInfo3 == null) _defaultNoggingInfo3 = new NoggingInfo(DefaultNoggingInfo) { InsertNoggings = false };
                _defaultNoggingInfo3.StudsType = StudType.NoggingStud2;

                return _defaultNoggingInfo3;
            }
            set { _defaultNoggingInfo3 = value; }
        }

        public NoggingInfo DefaultNoggingInfo4
        {
            get { if (_defaultNoggingInfo4 == null) _defaultNoggingInfo4 = new NoggingInfo(DefaultNoggingInfo) { InsertNoggings = false };
                _defaultNoggingInfo4.StudsType = StudType.NoggingStud2;

                return _defaultNoggingInfo4; }
            set { _defaultNoggingInfo4 = value; }
        }

        public NoggingInfo DefaultNoggingInfo5
        {
            get { if (_defaultNoggingInfo5 == null) _defaultNoggingInfo5 = new NoggingInfo(DefaultNoggingInfo) { InsertNoggings = false };
                _defaultNoggingInfo5.StudsType = StudType.NoggingStud2;

                return _defaultNoggingInfo5; }
            set { _defaultNoggingInfo5 = value; }
        }

        public NoggingInfo DefaultNoggingInfo6
        {
            get
            {
                if (_defaultNoggingInfo6 == null) _defaultNoggingInfo6 = new NoggingInfo(DefaultNoggingInfo) { InsertNoggings = false };
                _defaultNoggingInfo6.StudsType = StudType.NoggingStud2;

                return _defaultNoggingInfo6;
            }
            set { _defaultNoggingInfo6 = value; }
        }

        public NoggingInfo DefaultNoggingInfo7
        {
            get
            {
                if (_defaultNoggingInfo7 == null) _defaultNoggingInfo7 = new NoggingInfo(DefaultNoggingInfo) { InsertNoggings = false };
                _defaultNoggingInfo7.StudsType = StudType.NoggingStud2;

                return _defaultNoggingInfo7;
            }
            set { _defaultNoggingInfo7 = value; }
        }

        public NoggingInfo DefaultNoggingInfo8
        {
            get { if (_defaultNoggingInfo8 == null) _defaultNoggingInfo8 = new NoggingInfo(DefaultNoggingInfo) { InsertNoggings = false };
                _defaultNoggingInfo8.StudsType = StudType.NoggingStud2;

                return _defaultNoggingInfo8; }
            set { _defaultNoggingInfo8 = value; }
        }

        /// <summary>
        /// Copies DefaultNoggingInfo the first time with InsertNoggings false. On every read it
        /// resets StudsType to VerticalNoggingStud.
        /// </summary>
        public NoggingInfo DefaultVerticalNoggingInfo
        {
            get { if (_defaultVerticalNoggingInfo == null)
                    {
                        _defaultVerticalNoggingInfo = new NoggingInfo(DefaultNoggingInfo);
                        _defaultVerticalNoggingInfo.InsertNoggings = false;
                    }
                    _defaultVerticalNoggingInfo.StudsType = StudType.VerticalNoggingStud;
                    return _defaultVerticalNoggingInfo;
                }
            set { _defaultVerticalNoggingInfo = value; }
        }

        /// <summary>
        /// Derived from DefaultVerticalNoggingInfo rather than the base nogging, so reading it also
        /// creates the vertical nogging. StudsType is reset to VerticalFreeNoggingStud on every
        /// read. This property has no ShouldSerialize method, so XmlSerializer's default rule
        /// decides whether it is written.
        /// </summary>
        public VerticalFreeNogingInfo DefaultVerticalFreeNoggingInfo
        {
            get
            {
                if (_defaultVerticalFreeNoggingInfo == null)
                {
                    _defaultVerticalFreeNoggingInfo = new VerticalFreeNogingInfo(DefaultVerticalNoggingInfo);
                    _defaultVerticalFreeNoggingInfo.InsertNoggings = false;
                }
                _defaultVerticalFreeNoggingInfo.StudsType = StudType.VerticalFreeNoggingStud;
                return _defaultVerticalFreeNoggingInfo;
            }
            set { _defaultVerticalFreeNoggingInfo = value; }
        }

        public BracingInfo DefaultBracingInfo
        {
            // Loaded from BracingInfo.GetConfig on first read. The corner bracing and the brace
            // group settings copy from it when they are first created.
            get { if (_defaultBracingInfo == null) _defaultBracingInfo = BracingInfo.GetConfig(); return _defaultBracingInfo; }
            set { _defaultBracingInfo = value; }
        }

        public BracingInfo DefaultCornerBracingInfo
        {
            // On first creation a new BracingInfo gets its values from DefaultBracingInfo through
            // two copy calls, one at the CommonTypeInfoBase level and one at the BracingInfo
            // level. It is then marked as a corner brace. Later changes to DefaultBracingInfo do
            // not reach this copy.
            get { if (_defaultCornerBracingInfo == null) { _defaultCornerBracingInfo = new BracingInfo();
                    ((CommonTypeInfoBase)DefaultBracingInfo).CopyBaseClassValuesToDerivedClass(_defaultCornerBracingInfo);
                    DefaultBracingInfo.CopyBaseClassValuesToDerivedClass<BracingInfo, BracingInfo>(_defaultCornerBracingInfo);
                    _defaultCornerBracingInfo.IsCornerBrace = true; } return _defaultCornerBracingInfo; }
            set { _defaultCornerBracingInfo = value; }
        }

        public BraceGroupSettings DefaultBracingGroupSettings
        { get
            {
                // On first read this copies the CommonTypeInfoBase values of DefaultBracingInfo
                // into new group settings. HorizontalType gets its own CommonTypeInfoBase built
                // from the same bracing info.
                if (_defaultBracingGroupSettings == null)
                {
                    _defaultBracingGroupSettings = new BraceGroupSettings();
                    ((CommonTypeInfoBase)DefaultBracingInfo).CopyBaseClassValuesToDerivedClass(_defaultBracingGroupSettings);
                    _defaultBracingGroupSettings.HorizontalType = new CommonTypeInfoBase(DefaultBracingInfo);
                }
                return _defaultBracingGroupSettings; }
            set { _defaultBracingGroupSettings = value; }
        }

        public CommonSettingsBase DefaultWallCommonInfo
        {
            // Created empty on first read. RidgeSettings reads its RidgeSettings member as the
            // source for migration.
            get { if (_defaultWallCommonInfo == null)
                    _defaultWallCommonInfo = new CommonSettingsBase();
                return _defaultWallCommonInfo; }
            set { _defaultWallCommonInfo = value; }
        }


        private FrameRidgeSettings _ridgeSettings;
        public FrameRidgeSettings RidgeSettings
        {
            get
            {
                // When no ridge settings exist, they are migrated from the wall common settings
                // together with the vertical studs info. When they exist but still contain
                // unmigrated parts, only the simple and cripple ridges are migrated on this read.
                // That step uses the TypeDefinition of the first item in the studs block
                // definition, and the chain passes null when there are no items.
                if (_ridgeSettings == null)
                    _ridgeSettings = FrameRidgeSettings.MigrateFromOldSettings(DefaultWallCommonInfo.RidgeSettings, DefaultVerticalStudsInfo);
                else
                if (_ridgeSettings.IsUnMigratedSettingsPresent())
                {
                    FrameRidgeSettings.MigrateSimpleAndCrippleRidges(_ridgeSettings, _ridgeSettings.RidgeSettings, DefaultVerticalStudsInfo
                        ?.Block.Definition?.Items
                        ?.FirstOrDefault()?.TypeDefinition);
                }
                return _ridgeSettings;
            }
            set { _ridgeSettings = value; }
        }

        public WallFrameOffsetInfo DefaultWallOffsetsInfo
        {
            // Loaded from WallFrameOffsetInfo.GetConfig on first read.
            get { if (_defaultWallOffsetsInfo == null)
                    _defaultWallOffsetsInfo = WallFrameOffsetInfo.GetConfig();
                return _defaultWallOffsetsInfo; }
            set { _defaultWallOffsetsInfo = value; }
        }

        public VerticalStudsFrameInfo DefaultVerticalStudsInfo
        {
            // Created with its default constructor on first read. RidgeSettings uses it as a
            // migration source.
            get { if (_defaultVerticalStudsInfo == null)
                    _defaultVerticalStudsInfo = new VerticalStudsFrameInfo();
                return _defaultVerticalStudsInfo; }
            set { _defaultVerticalStudsInfo = value; }
        }

        private DefaultBottomPlatePad _defaultBottomPlatePadInfo;
        public DefaultBottomPlatePad DefaultBottomPlatePadInfo
        {
            get
            {
                // On first read the pad copies the common type fields of DefaultBottomPlateInfo,
                // so reading it also creates the bottom plate info. Both plate counts are then set
                // to zero, so the pad starts with no plates and no uncut plates through openings
                // until they are configured.
                if (_defaultBottomPlatePadInfo == null)
                {
                    _defaultBottomPlatePadInfo = new DefaultBottomPlatePad();
                    _defaultBottomPlatePadInfo.CopyCommonTypeInfoBaseFields(DefaultBottomPlateInfo);
                    _defaultBottomPlatePadInfo.Bottom_Plate_N = 0;
                    _defaultBottomPlatePadInfo.CountOfUncutPlatesThroughOpening = 0;
                }
                return _defaultBottomPlatePadInfo;
            }
            set { _defaultBottomPlatePadInfo = value; }
        }

        private DefaultTopCover _defaultTopCoverInfo;
        public DefaultTopCover DefaultTopCoverInfo
        {
            get
            {
                // Built like the bottom pad: it copies the common type fields from
                // DefaultTopPlateInfo and sets the plate count to zero.
                if (_defaultTopCoverInfo == null)
                {
                    _defaultTopCoverInfo = new DefaultTopCover();
                    _defaultTopCoverInfo.CopyCommonTypeInfoBaseFields(DefaultTopPlateInfo);
                    _defaultTopCoverInfo.Top_Plate_N = 0;
                }
                return _defaultTopCoverInfo;
            }
            set { _defaultTopCoverInfo = value; }
        }

        private BottomPlateSettings _bottomPlateSettings;
        public BottomPlateSettings BottomPlateSettings
        {
            get
            {
                // Migrated from the older bottom plate info on first read. The cast requires
                // DefaultBottomPlateInfo to be a BottomPlateFrameInfoSingle, or a type derived
                // from it, which is what its own lazy getter creates. Any other assigned type
                // throws InvalidCastException here.
                if (_bottomPlateSettings == null)
                    _bottomPlateSettings = ObsoletePlateSettingsMigrator.Migrate((BottomPlateFrameInfoSingle)DefaultBottomPlateInfo);
                return _bottomPlateSettings;
            }
            set { _bottomPlateSettings = value; }
        }

        private BottomPlateSettings _bottomPadSettings;
        public BottomPlateSettings BottomPadSettings
        {
            get
            {
                // Migrated from DefaultBottomPlatePadInfo. A first read can therefore create three
                // objects in turn: the pad settings, the pad info and the bottom plate info.
                if (_bottomPadSettings == null)
                    _bottomPadSettings = ObsoletePlateSettingsMigrator.Migrate(DefaultBottomPlatePadInfo);
                return _bottomPadSettings;
            }
            set { _bottomPadSettings = value; }
        }

        private TopPlateSettings _topPlateSettings;
        public TopPlateSettings TopPlateSettings
        {
            get
            {
                // Migrated from the top plate info on first read. It carries the same cast
                // requirement as BottomPlateSettings, this time for TopPlateFrameInfoSingle.
                if (_topPlateSettings == null)
                    _topPlateSettings = ObsoletePlateSettingsMigrator.Migrate((TopPlateFrameInfoSingle)DefaultTopPlateInfo);
                return _topPlateSettings;
            }
            set { _topPlateSettings = value; }
        }

        private TopPlateSettings _topCoverSettings;
        public TopPlateSettings TopCoverSettings
        {
            get
            {
                // Migrated from DefaultTopCoverInfo, which in turn copies from DefaultTopPlateInfo
                // if it has not been created yet.
                if (_topCoverSettings == null)
                    _topCoverSettings = ObsoletePlateSettingsMigrator.Migrate(DefaultTopCoverInfo);
                return _topCoverSettings;
            }
            set { _topCoverSettings = value; }
        }

        public BottomPlateFrameInfo DefaultBottomPlateInfo
        {
            // Declared as BottomPlateFrameInfo but filled from
            // BottomPlateFrameInfoSingle.GetConfig, which is what the casts in the migration
            // getters need.
            get { if (_defaultBottomPlateInfo == null) _defaultBottomPlateInfo = BottomPlateFrameInfoSingle.GetConfig(); return _defaultBottomPlateInfo; }
            set { _defaultBottomPlateInfo = value; }
        }

        public TopPlateFrameInfo DefaultTopPlateInfo
        {
            // Filled from TopPlateFrameInfoSingle.GetConfig, which is what the cast in
            // TopPlateSettings needs.
            get { if (_defaultTopPlateInfo == null) _defaultTopPlateInfo = TopPlateFrameInfoSingle.GetConfig(); return _defaultTopPlateInfo; }
            set { _defaultTopPlateInfo = value; }
        }

        public DefaultWallFrameInfo DefaultWallFrame
        {
            // Loaded from DefaultWallFrameInfo.GetDefaultFramingConfig on first read.
            get { if (_defaultWallFrame == null) _defaultWallFrame = DefaultWallFrameInfo.GetDefaultFramingConfig(); return _defaultWallFrame; }
            set { _defaultWallFrame = value; }
        }


        [XmlIgnore]
        public ConfigurationRanges WindowOpeningRanges
        {
            get { return windowOpeningRanges; }
            set { windowOpeningRanges = value; }
        }

        [XmlIgnore]
        public ConfigurationRanges DoorOpeningRanges
        {
            get { return doorOpeningRanges; }
            set { doorOpeningRanges = value; }
        }

        [XmlIgnore]
        public ConfigurationRanges SystemOpeningRanges
        {
            get { return systemOpeningRanges; }
            set { systemOpeningRanges = value; }
        }

        /// <summary>
        /// Serialized range table for window openings. It is read through BearingWalls or
        /// NonBearingWalls depending on the bearing type.
        /// </summary>
        public OpeningConfigurationRanges WindowOpeningsRanges
        {
            get { return _windowOpeningsRanges; }
            set { _windowOpeningsRanges = value; }
        }

        public OpeningConfigurationRanges DoorOpeningsRanges
        {
            get { return _doorOpeningsRanges; }
            set { _doorOpeningsRanges = value; }
        }

        public OpeningConfigurationRanges SystemOpeningsRanges
        {
            get { return _systemOpeningsRanges; }
            set { _systemOpeningsRanges = value; }
        }

        public OpeningConfigurationRanges WindowWindowJoinRanges
        {
            get { return _windowWindowJoinRanges; }
            set { _windowWindowJoinRanges = value; }
        }

        public OpeningConfigurationRanges DoorWindowJoinRanges
        {
            get { return _doorWindowJoinRanges; }
            set { _doorWindowJoinRanges = value; }
        }


        /// <summary>
        /// Validates the opening types of a FrameInfoOpeningConfig for wood and for steel against
        /// the global beams cache. The validation results are not used, and any exception from
        /// validating is swallowed. Other DefaultOpeningFrameInfoBase types skip validation. The
        /// value returned is whatever ObjectCopier.CloneXML produces from the result.
        /// </summary>
        public DefaultOpeningFrameInfoBase BeforeReturn(DefaultOpeningFrameInfoBase result)
        {
            try
            {
                if (result is FrameInfoOpeningConfig)
                {
                    var _result = result as FrameInfoOpeningConfig;
                    _result.IsAllOpeningTypesValid(StructuralMaterialType.Wood, GLOBAL_SETTINGS.GlobalBeamsCache);
                    _result.IsAllOpeningTypesValid(StructuralMaterialType.Steel, GLOBAL_SETTINGS.GlobalBeamsCache);
                }
            }
            catch
            {
            }
            return ObjectCopier.CloneXML(result);
        }
        /// <summary>
        /// clone object!
        /// </summary>
        public DefaultOpeningFrameInfoBase GetDefaultOpeningFramingSettings(FrameConfigurationData confData, int openingCategoryId, double width)
        {
            // Configuration lookup runs only when GLOBAL_SETTINGS.CONF is set. Otherwise the
            // result is a copy of DefaultOpeningFrame.
            if (GLOBAL_SETTINGS.CONF)
            {
                // The category id chooses the opening type and writes it into confData, which is
                // visible to the caller. Windows always return from inside this block. Any
                // category other than windows and doors, including generic models, is treated as a
                // system opening.
                if (openingCategoryId == (int)BuiltInCategory.OST_Windows)
                {
                    confData.OpeningType = WallOpeningType.Window;
                    if (confData.BearingTypeOf == WallBearingTypeOf.Bearing)
                    {
                        return BeforeReturn(GetFromTo(confData, width, this.WindowOpeningsRanges.BearingWalls.Ranges));
                    }
                    else
                    {
                        return BeforeReturn(GetFromTo(confData, width, this.WindowOpeningsRanges.NonBearingWalls.Ranges));
                    }
                }

                if (openingCategoryId == (int)BuiltInCategory.OST_Doors)
                {
                    confData.OpeningType = WallOpeningType.Door;
                    if (confData.BearingTypeOf == WallBearingTypeOf.Bearing)
                    {
                        return BeforeReturn(GetFromTo(confData, width, this.DoorOpeningsRanges.BearingWalls.Ranges));
                    }
                    else
                    {
                        return BeforeReturn(GetFromTo(confData, width, this.DoorOpeningsRanges.NonBearingWalls.Ranges));
                    }
                }
                else
                {
                    confData.OpeningType = WallOpeningType.SystemOpening;
                    if (confData.BearingTypeOf == WallBearingTypeOf.Bearing)
                    {
                        return BeforeReturn(GetFromTo(confData, width, this.SystemOpeningsRanges.BearingWalls.Ranges));
                    }
                    else
                    {
                        return BeforeReturn(GetFromTo(confData, width, this.SystemOpeningsRanges.NonBearingWalls.Ranges));
                    }
                }

            }
            
                return GetDefaultOpeningFraming();
            
        }

        /// <summary>
        /// Picks the range entry for a width and loads its configuration from the repository.
        /// Entries with a null ConfigurationGUID or GUID "-1" are ignored. From is inclusive and To
        /// is exclusive. For example, with [0,900), [900,1500) and [1500,2400), a width of 1200
        /// matches the second entry and a width of 900 also matches the second.
        /// </summary>
        private DefaultOpeningFrameInfoBase GetFromTo(FrameConfigurationData confData, double width, ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> ranges)
        {
            var createPrevousFolders = false;
            try
            {

                //after val
                var conf = ranges.ToList().Find(x => width >= x.From && width < x.To
                                    && (x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1"));
                if (conf == null) // start val
                {
                    // No range contains the width. FindLast takes the last entry in list order
                    // whose From is below the width. With the ranges above, a width of 2400 falls
                    // past every To and picks [1500,2400). A width below every From falls through
                    // to the first usable entry.
                    conf = ranges.ToList().FindLast(x => width > x.From

                                    && (x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1"));
                    if (conf == null)
                    {
                        // First throws when there is no usable entry at all. The outer catch then
                        // leads to the fallback at the end of the method, with
                        // createPrevousFolders still false.
                        conf = ranges.First(x => x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1");
                    }

                    if (conf == null)
                    {
                        return GetDefaultOpeningFraming(confData, true);
                    }
                }


                // The repository path comes from confData, which includes the OpeningType set by
                // the caller. Passing false asks GetPath not to create missing folders.
                var repo = FrameInfoOpeningConfigRepository<FrameInfoOpeningConfig>.GeRepository(FrameInfoOpeningConfig.GetPath(confData, createPrevousFolders));
                DefaultOpeningFrameInfoBase result = null;

                try
                {
                    // A GUID that is missing from the repository makes First throw. That exception
                    // is swallowed, result stays null, and the method falls back.
                    result = repo.Configurations.First(x => x.Item.GUID == conf.ConfigurationGUID.GUID).Item;
                }
                catch { }
                if (result != null)
                {
                    // The preassembly flags come from the range entry, not from the stored
                    // configuration. The same stored configuration can therefore be preassembled
                    // for one width range and not for another.
                    result.IsPreassembled = conf.IsPreassembled;
                    result.IsOpeningElementPreassembled = conf.IsOpeningElementPreassembled;
                    return result;
                }
            }
            catch { }

            return GetDefaultOpeningFraming(confData, createPrevousFolders);
        }

        /// <summary>
        /// Chooses a metric or imperial prefix from GLOBAL_PARAMETERS.CONF_PREFIX and passes it to
        /// GlobalOpeningSettings to name the default configuration. This result is returned without
        /// the BeforeReturn validation and copy. If nothing is found, or CONF is off, the result is
        /// a copy of DefaultOpeningFrame.
        /// </summary>
        private DefaultOpeningFrameInfoBase GetDefaultOpeningFraming(FrameConfigurationData confData, bool createDirecotryIfNotExists = true)
        {
            if (GLOBAL_SETTINGS.CONF)
            {
                var mmOrImp = "M_";
                if (GLOBAL_PARAMETERS.CONF_PREFIX == "Imperial")
                    mmOrImp = "I_";
                var conf = FrameInfoOpeningConfig.Get(confData, GlobalOpeningSettings.GetDefaultOpeningConfiguration(confData, mmOrImp), createDirecotryIfNotExists);
                if (conf != null) return conf;
            }
            return GetDefaultOpeningFraming();
        }

        /// <summary>
        /// Final fallback for single openings. It returns the ObjectCopier.CloneXML result of
        /// DefaultOpeningFrame, which is created from DefaultOpeningFrameInfo.GetConfig on first
        /// use.
        /// </summary>
        private DefaultOpeningFrameInfo GetDefaultOpeningFraming()
        {
            return ObjectCopier.CloneXML(DefaultOpeningFrame);
        }

        /// <summary>
        /// Uses the element's category id for the lookup. A null element or a null category skips
        /// the lookup and returns the default opening frame instead.
        /// </summary>
        public DefaultOpeningFrameInfoBase GetDefaultOpeningFramingSettings(FrameConfigurationData confData, Element opening, double width)
        {
            DefaultOpeningFrameInfoBase result;
            if (opening != null && opening.Category != null)
            {
                result = this.GetDefaultOpeningFramingSettings(confData, opening.Category.Id.IntegerValue, width);
            }
            else
            {
                result = this.GetDefaultOpeningFraming();
            }
            return result;
        }

        public DefaultOpeningFrameInfoBase GetDefaultOpeningFramingSettings(FrameConfigurationData confData, FrameOpening fOpening, Document doc, double width)
        {

            // When the opening has no outline, its element is fetched from the document and its
            // category decides the lookup. When an outline is present, or the element is not
            // found, the generic model category is used, and that category falls into the system
            // opening branch. Any exception in this block returns the plain default frame.
            if (fOpening?.OpeningInfo != null)
            {
                try
                {
                    if (fOpening.OpeningOutline == null)
                    {
                        var opening = fOpening.OpeningInfo.GetOpening(doc);
                        if (opening != null)
                        {
                            return this.GetDefaultOpeningFramingSettings(confData, opening.Category.Id.IntegerValue, width);
                        }
                    }
                    return this.GetDefaultOpeningFramingSettings(confData, (int)BuiltInCategory.OST_GenericModel, width);
                }
                catch { }
            }

            return this.GetDefaultOpeningFraming();
        }


        /// <summary>
        /// Validates both materials with the beams cache's LastSeenTypesFilter and returns the same
        /// instance without copying it. A null result comes back as null, because the exception
        /// from validating it is swallowed.
        /// </summary>
        public JoinedOpeningConfig BeforeReturn(JoinedOpeningConfig result)
        {
            try
            {
                result.IsAllOpeningTypesValid(StructuralMaterialType.Wood, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
                result.IsAllOpeningTypesValid(StructuralMaterialType.Steel, GLOBAL_SETTINGS.GlobalBeamsCache, GLOBAL_SETTINGS.GlobalBeamsCache.LastSeenTypesFilter);
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Doors use the door-to-window join table, and every other category uses the
        /// window-to-window table. OpeningType and OpeningToOpeningJoinType are written into
        /// confData. Unlike the single-opening lookup, this returns null when CONF is off, and
        /// there is no default joined configuration.
        /// </summary>
        public JoinedOpeningConfig GetDefaultJoindedOpeningSettings(FrameConfigurationData confData, int openingCategoryId, double width)
        {
            if (GLOBAL_SETTINGS.CONF)
            {
                if (openingCategoryId == (int)BuiltInCategory.OST_Doors)
                {
                    confData.OpeningType = WallOpeningType.Door;
                    confData.OpeningToOpeningJoinType = OpeningOpeningJoinType.DoorToWindow;
                    if (confData.BearingTypeOf == WallBearingTypeOf.Bearing)
                    {
                        return BeforeReturn(GetFromToJoined(confData, width, _doorWindowJoinRanges.BearingWalls.Ranges));
                    }
                    else
                    {
                        return BeforeReturn(GetFromToJoined(confData, width, _doorWindowJoinRanges.NonBearingWalls.Ranges));
                    }
                }
                else
                {
                    confData.OpeningType = WallOpeningType.Window;
                    confData.OpeningToOpeningJoinType = OpeningOpeningJoinType.WindowToWindow;
                    if (confData.BearingTypeOf == WallBearingTypeOf.Bearing)
                    {
                        return BeforeReturn(GetFromToJoined(confData, width, _windowWindowJoinRanges.BearingWalls.Ranges));
                    }
                    else
                    {
                        return BeforeReturn(GetFromToJoined(confData, width, _windowWindowJoinRanges.NonBearingWalls.Ranges));
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same width-range selection as GetFromTo: an inclusive From and exclusive To,
        /// then the last range starting below the width, then the first usable entry. The
        /// repository here is keyed by confData, the STR_TYPE of the common framing settings and
        /// the global beams cache. When there is no usable entry, the GUID is unknown or any step
        /// throws, the result is null.
        /// </summary>
        private JoinedOpeningConfig GetFromToJoined(FrameConfigurationData confData, double width, ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> ranges)
        {
            var createPrevousFolders = false;
            try
            {

                //after val
                var conf = ranges.ToList().Find(x => width >= x.From && width < x.To
                                    && (x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1"));
                if (conf == null) // start val
                {
                    conf = ranges.ToList().FindLast(x => width > x.From

                                    && (x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1"));
                    if (conf == null)
                    {
                        conf = ranges.First(x => x.ConfigurationGUID != null && x.ConfigurationGUID.GUID != "-1");
                    }
                }


                var repo = OpeningModel.JoinedOpeningConfigRepository<JoinedOpeningConfig>.GetRepository(
                    confData
                    , DefaultCommonFramingSettings.STR_TYPE
                    , GLOBAL_SETTINGS.GlobalBeamsCache
                    );
                JoinedOpeningConfig result = null;

                try
                {
                    result = repo.Configurations.First(x => x.Item.GUID == conf.ConfigurationGUID.GUID).Item;
                }
                catch { }
                if (result != null)
                {
                    // The preassembly flags are taken from the chosen range entry, as in
                    // GetFromTo.
                    if (conf != null)
                    {
                        result.IsPreassembled = conf.IsPreassembled;
                        result.IsOpeningElementsPreassembled = conf.IsOpeningElementPreassembled;
                    }
                    return result;
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Follows the same rule as the single-opening FrameOpening overload: the element's
        /// category is used when there is no outline, and the generic model category when an
        /// outline is present. This path reads the element's category without a null check, so any
        /// exception, including one from a missing element, is swallowed and gives null.
        /// </summary>
        public JoinedOpeningConfig GetDefaultJoindedOpeningSettings(FrameConfigurationData confData, FrameOpening fOpening, Document doc, double width)
        {
            if (fOpening != null && fOpening.OpeningInfo != null)
            {
                try
                {
                    if (fOpening.OpeningOutline == null)
                    {
                        var opening = fOpening.OpeningInfo.GetOpening(doc);

                        return this.GetDefaultJoindedOpeningSettings(confData, opening.Category.Id.IntegerValue, width);
                    }
                    else
                    {
                        return this.GetDefaultJoindedOpeningSettings(confData, (int)BuiltInCategory.OST_GenericModel, width);
                    }
                }
                catch { }
            }

            return null;
        }


        /// <summary>
        /// Template used by the parameterless GetDefaultOpeningFraming. It is excluded from XML and
        /// reloaded from DefaultOpeningFrameInfo.GetConfig when it is null.
        /// </summary>
        private DefaultOpeningFrameInfo _defaultOpeningFrame;
        [XmlIgnore]
        public DefaultOpeningFrameInfo DefaultOpeningFrame
        { get { if (_defaultOpeningFrame == null) _defaultOpeningFrame = DefaultOpeningFrameInfo.GetConfig(); return _defaultOpeningFrame; } set { _defaultOpeningFrame = value; } }

        /// <summary>
        /// Returns a new list holding the Settings of each entry in NoggingsConfiguration, and
        /// creates that configuration if it does not exist yet. The list is new, but the
        /// NoggingInfo objects in it are the ones held by the configuration.
        /// </summary>
        protected List<NoggingInfo> GetStandardNoggingsInfos()
        {
            return NoggingsConfiguration.Noggings.Select(x => x.Settings).ToList();
        }

        /// <summary>
        /// Same projection over VerticalNoggingsConfiguration.
        /// </summary>
        protected List<NoggingInfo> GetVerticalNoggingsInfos()
        {
            return VerticalNoggingsConfiguration.Noggings.Select(x => x.Settings).ToList();
        }

        /// <summary>
        /// Same projection over CutOpeningsConfiguration.
        /// </summary>
        protected List<NoggingInfo> GetCutOpeningNoggingsInfos()
        {
            return CutOpeningsConfiguration.Noggings.Select(x => x.Settings).ToList();
        }
    }
}
