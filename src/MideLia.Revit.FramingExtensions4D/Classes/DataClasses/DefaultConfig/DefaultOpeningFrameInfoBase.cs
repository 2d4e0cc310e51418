using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ac.Mui;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig {
    /// <summary>
    /// XmlInclude lets XmlSerializer write and read these derived types wherever this base type is
    /// declared. Without it, serializing a derived instance through a base-typed member throws
    /// InvalidOperationException.
    /// </summary>
    [XmlInclude(typeof(DefaultOpeningFrameInfo))]
    [XmlInclude(typeof(FrameInfoOpeningConfig))]
    public class DefaultOpeningFrameInfoBase : IRuleParameterExtendedProvider, INotifyPropertyChanged 
    {
        /// <summary>
        /// IsPreassembled and IsOpeningElementPreassembled are public fields without XmlIgnore, so
        /// XmlSerializer saves and loads them like properties.
        /// </summary>
        public bool IsPreassembled;

        public bool IsOpeningElementPreassembled;
        /// <summary>
        /// TopBottomTrimmerIsPreassembled is copied into CustomTopTrimmerType and
        /// CustomBottomTrimmerType when they are first built. UpdateFromRuleParametersBASE replaces
        /// it from the rule row.
        /// </summary>
        public bool TopBottomTrimmerIsPreassembled;
  
        /// <summary>
        /// Runtime display state only, never saved.
        /// </summary>
        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Runtime state only. It is not saved with the XML.
        /// </summary>
        private OriginalTypeInfoNotFoundInCurrentProject _originallyKingStudInfoNotFoundInProject;

        /// <summary>
        /// XmlIgnore on the property is enough, because the backing field is private and
        /// XmlSerializer handles only public members.
        /// </summary>
        [XmlIgnore] public OriginalTypeInfoNotFoundInCurrentProject OriginallyKingStudInfoNotFoundInProject {
            get => _originallyKingStudInfoNotFoundInProject;
            set => _originallyKingStudInfoNotFoundInProject = value;
        }

        /// <summary>
        /// This is a public field, so it needs its own XmlIgnore. Without it, XmlSerializer would
        /// write it like any other public field.
        /// </summary>
        [XmlIgnore]
        public bool IsEmptyAndInitalizedFromDefaultConstructor;

        /// <summary>
        /// Flat legacy type fields, "" by default. The ShouldSerialize methods below keep them out
        /// of saved XML. Loaded values only seed the layered lists, and only while those lists are
        /// empty.
        /// </summary>
        public string SillTypeName = "";
        public string SillTypeFamilyName = "";
        public string HeaderTypeName = "";
        public string HeaderTypeFamilyName = "";
        public string KingTypeName = "";
        public string TrimmerTypeName = "";
        public string KingTypeFamilyName = "";
        public string TrimmerTypeFamilyName = "";
        /// <summary>
        /// The UID fields pair with the name fields above and become the TypeUID of the seeded
        /// rows.
        /// </summary>
        public string SillTypeUID = "";
        public string HeaderTypeUID = "";
        public string KingStudTypeUID = "";
        public string TrimmerStudTypeUID = "";

        /// <summary>
        /// Not saved. This stays null until CreateRuleParameters runs, so UpdateFromRuleParameters
        /// must not run before it.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended> _ruleParametersB;
        /// <summary>
        /// Same as above: a private field and an ignored property, so nothing here is saved.
        /// </summary>
        [XmlIgnore] public ObservableCollectionEx<RuleParameterExtended> RuleParametersB {
            get => _ruleParametersB;
            set => _ruleParametersB = value;
        }
 
   
        /// <summary>
        /// There is no initializer, so this starts at the enum's default value.
        /// </summary>
        public CrippleType TopCriplePanelType{ get; set; }
        /// <summary>
        /// 2.0 is only the starting value. Loading a saved file or editing the
        /// TopCrippleStudCount_Rule row replaces it.
        /// </summary>
        public double TopCrippleStudSpacing { get; set; } = 2.0;
         public bool TopCrippleDistributeBySpacing {get;set;} = true;
 
        public bool BottomCrippleDistributeBySpacing { get; set; } = true;
        public double BottomCrippleStudSpacing { get; set; } = 2.0;


        /// <summary>
        /// Each instance gets its own OffsetInfo. Both update methods write into it or read
        /// fallbacks from it without a null check, so assigning null makes them throw.
        /// </summary>
        public OpeningOffsets OffsetInfo { get; set; } = new OpeningOffsets();
   
        public bool HeaderRotateBySlope { get; set; } = true;
 

        /// <summary>
        /// Initializer values like this one stay in place when a loaded file has no element for the
        /// member, because XmlSerializer sets only the members it finds.
        /// </summary>
        public OpeningHeaderType TopSupportHeaderType { get; set; } = OpeningHeaderType.L0Y0X0Y1Z;

   
        public bool SillRotateBySlope { get; set; } = true;
 
        public TrimmerType TrimmerType { get; set; } = TrimmerType.BottomFrameToHeader;


        /// <summary>
        /// Runtime only. It starts as INVALID until something assigns a stud type.
        /// </summary>
        private StudType _studsType = StudType.INVALID;
    
        /// <summary>
        /// Because the property is XmlIgnore, every instance loaded from XML also reports INVALID
        /// until code sets it.
        /// </summary>
        [XmlIgnore] public StudType StudsType {
            get => _studsType;
            set => _studsType = value;
        }
       

        /// <summary>
        /// Used through GroupName as the TAG fallback and as the Group of the rotate-180
        /// parameters.
        /// </summary>
        private string _groupName = "Openings";

           
        /// <summary>
        /// Starts with an empty Types list, and that empty list is what makes the first read of
        /// HeaderLayeredTypes seed it.
        /// </summary>
        private LayeredTypes _headerLayeredTypesOldForMigrationPurposes  = new LayeredTypes();

        /// <summary>
        /// Legacy header migration. While the list is empty, this getter builds it from the flat
        /// header fields (HeaderTypeName, HeaderTypeFamilyName, HeaderTypeUID, WidthHeader,
        /// DepthHeader). It always makes exactly three rows with the same type and size. Row one
        /// uses Rotate180FirstHeader, row two uses Rotate180SecondHeader, and row three uses
        /// Rotate180FirstHeader again. HeaderTypes reads indices 0, 1 and 2 from this list, so any
        /// list assigned through the setter must keep at least three rows.
        /// </summary>
        public LayeredTypes HeaderLayeredTypes {
            get {
                // Seeding reads the flat fields as they are at that moment. Values assigned to
                // them after the first read no longer reach these rows.
                if (_headerLayeredTypesOldForMigrationPurposes.Types.Count == 0) {
                    var defaultHeaderRow =
                        new SerializedType(HeaderTypeFamilyName, HeaderTypeName, HeaderTypeUID, WidthHeader, DepthHeader,
                            Rotate180FirstHeader);
                    _headerLayeredTypesOldForMigrationPurposes.Types = new List<SerializedType>();
                    _headerLayeredTypesOldForMigrationPurposes.Types.Add(defaultHeaderRow);
                    _headerLayeredTypesOldForMigrationPurposes.Types.Add(
                        new SerializedType(defaultHeaderRow.TypeFamilyName, defaultHeaderRow.TypeName,
                            defaultHeaderRow.TypeUID, defaultHeaderRow.Width, defaultHeaderRow.Depth,
                            Rotate180SecondHeader));
                    _headerLayeredTypesOldForMigrationPurposes.Types.Add(
                        new SerializedType(defaultHeaderRow.TypeFamilyName, defaultHeaderRow.TypeName,
                            defaultHeaderRow.TypeUID, defaultHeaderRow.Width, defaultHeaderRow.Depth,
                            Rotate180FirstHeader));
                }
                return _headerLayeredTypesOldForMigrationPurposes;
            }
            set => _headerLayeredTypesOldForMigrationPurposes = value;
        }

        private HeaderLayeredTypes<SerializedTypeByDepth> _headerTypes = new HeaderLayeredTypes<SerializedTypeByDepth>();

        /// <summary>
        /// Built lazily from HeaderLayeredTypes, which may itself be built on the same call. Each
        /// of the three rows is copied with UseCoreDataHeader added. By their variable names the
        /// rows are the default header, the skylight-like header and the sill default, and other
        /// code relies on that order. If HeaderLayeredTypes holds fewer than three rows, this
        /// getter throws ArgumentOutOfRangeException.
        /// </summary>
        public HeaderLayeredTypes<SerializedTypeByDepth> HeaderTypes {
            get {
                // Types.Count is read without a null check. An instance assigned through the
                // setter must have a non-null Types list, or every read throws.
                if (_headerTypes.Types.Count == 0) {
                    var headerLayeredTypes = HeaderLayeredTypes.Types;
                    var defaultHeaderRow = new SerializedTypeByDepth(headerLayeredTypes[0].TypeFamilyName,
                        headerLayeredTypes[0].TypeName,
                        headerLayeredTypes[0].TypeUID, headerLayeredTypes[0].Width, headerLayeredTypes[0].Depth,
                        headerLayeredTypes[0].Rotate180, UseCoreDataHeader);
                    var headerSkylightLikeRow = new SerializedTypeByDepth(headerLayeredTypes[1].TypeFamilyName,
                        headerLayeredTypes[1].TypeName,
                        headerLayeredTypes[1].TypeUID, headerLayeredTypes[1].Width, headerLayeredTypes[1].Depth,
                        headerLayeredTypes[1].Rotate180, UseCoreDataHeader);
                    var sillDefaultRow = new SerializedTypeByDepth(headerLayeredTypes[2].TypeFamilyName,
                        headerLayeredTypes[2].TypeName,
                        headerLayeredTypes[2].TypeUID, headerLayeredTypes[2].Width, headerLayeredTypes[2].Depth,
                        headerLayeredTypes[2].Rotate180, UseCoreDataHeader);
                    _headerTypes.Types =
                        new List<SerializedTypeByDepth> {defaultHeaderRow, headerSkylightLikeRow, sillDefaultRow};
                }
                return _headerTypes;
            }
            // An assigned value that has rows is returned as it is. Only an empty Types list
            // triggers a rebuild on the next read.
            set => _headerTypes = value;
        }

        private CustomConnectionBase _custommHeaderType;

        /// <summary>
        /// Created on first read and kept until it is reassigned. When there is no source row,
        /// Definition gets neither a configuration name nor any items.
        /// </summary>
        public CustomConnectionBase CustommHeaderType {
            get {
                // Only a null field triggers the build. A connection built with no items is kept,
                // and rows added to the source list later do not reach it.
                if (_custommHeaderType == null) {
                    _custommHeaderType = new CustomConnectionBase();
                    // Reading TopSupportHeaderTypes here can seed HeaderLayeredTypes, HeaderTypes
                    // and TopSupportHeaderTypes, one after another.
                    var t = TopSupportHeaderTypes.Types.FirstOrDefault();
                    if (t != null) {
                        _custommHeaderType.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
                        _custommHeaderType.Definition.Items.Add(
                            new CustomJoinItemWithType { TypeDefinition = new SerializedTypeByDepth(t),
                                JoinItemDefinition = new ItemInJoinVm {Count = 1, Position = JoinItemPossition.Standart, DepthByLayer = true, TypeDefinition = new SerializedTypeByDepth(t) } });
                    }
                }
                return _custommHeaderType;
            }
            set => _custommHeaderType = value;
        }

        private SerializedTypeByDepth GetDefaultHeaderRow() {
            var defaultHeaderRow = new SerializedTypeByDepth(HeaderTypeFamilyName, HeaderTypeName,
                HeaderTypeUID, WidthHeader, DepthHeader, Rotate180FirstHeader, UseCoreDataHeader);
            return defaultHeaderRow;
        }

        private CustomConnectionBase _custommTopSupportHeaderType;

        /// <summary>
        /// Created lazily from the first TopSupportHeaderTypes row, so reading it can build the
        /// whole header chain. The join item and its definition each get their own
        /// SerializedTypeByDepth copy, so they share no instance. If the source list is empty, the
        /// connection is created with no items.
        /// </summary>
        public CustomConnectionBase CustommTopSupportHeaderType {
            get {
                if (_custommTopSupportHeaderType == null) {
                    _custommTopSupportHeaderType = new CustomConnectionBase();
                    // Only row 0 is used. The other rows of the list do not reach this connection.
                    var t = TopSupportHeaderTypes.Types.FirstOrDefault();
                    if (t != null) {
                        _custommTopSupportHeaderType.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
                        _custommTopSupportHeaderType.Definition.Items.Add(
                            new CustomJoinItemWithType {
                                TypeDefinition = new SerializedTypeByDepth(t),
                                JoinItemDefinition = new ItemInJoinVm {Count = 1, Position = JoinItemPossition.Standart, DepthByLayer = true, TypeDefinition = new SerializedTypeByDepth(t) }  
                            });
                    }
                }
                return _custommTopSupportHeaderType;
            }
            set => _custommTopSupportHeaderType = value;
        }

        private CustomConnectionBase _customSillType;

        /// <summary>
        /// Created lazily from the first SillLayeredTypes row, with one Standard item, count 1 and
        /// depth by layer. An empty sill list leaves the connection with no items.
        /// </summary>
        public CustomConnectionBase CustomSillType {
            get {
                if (_customSillType == null) {
                    _customSillType = new CustomConnectionBase();
                    // Reading SillLayeredTypes can first seed it from the flat sill fields.
                    var t = SillLayeredTypes.Types.FirstOrDefault();
                    if (t != null) {
                        _customSillType.Definition.ConfigurationName = CustomConnectionBase.EmptyConfigurationName;
                        _customSillType.Definition.Items.Add(
                            new CustomJoinItemWithType { TypeDefinition = new SerializedTypeByDepth(t),
                                
                                JoinItemDefinition =
                                new ItemInJoinVm {Count = 1, Position = JoinItemPossition.Standart, DepthByLayer = true, TypeDefinition = new SerializedTypeByDepth(t) } });
                    }
                }
                return _customSillType;
            }
            set => _customSillType = value;
        }

        private CustomKingType _customKingType;

        /// <summary>
        /// Created once, from the flat king fields and KingStudCount and KingStudSpacing as they
        /// are at first access. If those values change later, this object does not pick up the
        /// change. Only assigning a new instance or null through the setter makes the next read
        /// rebuild it.
        /// </summary>
        public CustomKingType CustomKingType {
            get {
                if (_customKingType == null) {
                    _customKingType = new CustomKingType(KingTypeFamilyName, KingTypeName, KingStudTypeUID, WidthKing, DepthKing, Rotate180FirstKing,Rotate180SecondKing, UseCoreDataKing, KingStudCount, KingStudSpacing);
                }
                return _customKingType;
            }
            set => _customKingType = value;
        }

        private CustomTrimmerType _customTrimmerType;

        /// <summary>
        /// Built on first read from TrimmerLayeredTypes, which that same read may seed. As with the
        /// other connections, only a null field triggers the build.
        /// </summary>
        public CustomTrimmerType CustomTrimmerType {
            get {
                if (_customTrimmerType == null) {
                    _customTrimmerType = new CustomTrimmerType(TrimmerLayeredTypes, false);
                }
                return _customTrimmerType;
            }
            set => _customTrimmerType = value;
        }

        private HeaderLayeredTypes<SerializedTypeByDepth> _topSupportHeaderTypes = new HeaderLayeredTypes<SerializedTypeByDepth>();

        /// <summary>
        /// Reading this property can trigger the whole chain: flat fields to HeaderLayeredTypes,
        /// then to HeaderTypes, then to this list. Each row here is a separate
        /// SerializedTypeByDepth copy of the matching HeaderTypes row, so editing one list leaves
        /// the other unchanged. The same three-row rule applies.
        /// </summary>
        public HeaderLayeredTypes<SerializedTypeByDepth> TopSupportHeaderTypes {
            get { 
                if (_topSupportHeaderTypes.Types.Count == 0) {
                    var headerLayeredTypes = HeaderTypes.Types;
                    var defaultHeaderRow = new SerializedTypeByDepth(headerLayeredTypes[0]);
                    var headerSkylightLikeRow = new SerializedTypeByDepth(headerLayeredTypes[1]);
                    var sillDefaultRow = new SerializedTypeByDepth(headerLayeredTypes[2]);
                    _topSupportHeaderTypes.Types =
                        new List<SerializedTypeByDepth> {defaultHeaderRow, headerSkylightLikeRow, sillDefaultRow};
                }
                return _topSupportHeaderTypes;
            }
            set => _topSupportHeaderTypes = value;
        }

        private TrimmerLayeredTypes<SerializedTrimmerItem> _trimmerLayeredTypes = new TrimmerLayeredTypes<SerializedTrimmerItem>();

        /// <summary>
        /// The default list holds one row per trimmer manager, with the count taken from
        /// MainTrimmerStudManager.CountOfTrimmerManagers. Only the first row carries
        /// TrimmerStudCount and TrimmerRowCount. The other rows copy its type, size, rotation and
        /// position but pass 0 for both counts. Example: with three managers and TrimmerStudCount
        /// 2, the rows get counts 2, 0 and 0. If the manager count is 1 or less, only the first row
        /// exists.
        /// </summary>
        public TrimmerLayeredTypes<SerializedTrimmerItem> TrimmerLayeredTypes {
            get {
                if (_trimmerLayeredTypes.Types.Count == 0) {
                
                    SerializedTrimmerItem defaultTrimmerRow = CreateDefaultTrimmerRow();
  
                    _trimmerLayeredTypes.Types = new List<SerializedTrimmerItem>();
                    _trimmerLayeredTypes.Types.Add(defaultTrimmerRow);
                    // i starts at 1 because row 0 is already in the list.
                    for (var i = 1; i < MainTrimmerStudManager.CountOfTrimmerManagers; i++) {
                        _trimmerLayeredTypes.Types.Add(new SerializedTrimmerItem(
                            defaultTrimmerRow.TypeFamilyName,
                            defaultTrimmerRow.TypeName,
                            defaultTrimmerRow.TypeUID,
                            defaultTrimmerRow.Width,
                            defaultTrimmerRow.Depth,
                            defaultTrimmerRow.Rotate180,
                            defaultTrimmerRow.TrimmerPosition, 0,0,defaultTrimmerRow.IsDepthDefinedByExternalSources));
                    }
                }
                return _trimmerLayeredTypes;
            }
            set => _trimmerLayeredTypes = value;
        }
        /// <summary>
        /// This is row 0 of the default trimmer list. TrimmerType fills the trimmer position and
        /// UseCoreDataTrimmer fills the IsDepthDefinedByExternalSources slot. The copied rows then
        /// take both from this row.
        /// </summary>
        SerializedTrimmerItem CreateDefaultTrimmerRow() {
            return new SerializedTrimmerItem(
                TrimmerTypeFamilyName,
                TrimmerTypeName,
                TrimmerStudTypeUID,
                WidthTrimmer,
                DepthTrimmer,
                Rotate180Trimmer,
                TrimmerType, TrimmerStudCount, TrimmerRowCount, UseCoreDataTrimmer);
        }

        private CustomTopBottomTrimmerType _customTopTrimmerType;

        /// <summary>
        /// Built once from top trimmer row 0, together with the preassembled flag and
        /// TopTrimmerStudCount as they are at first read. Later changes to these values do not
        /// reach an instance that already exists.
        /// </summary>
        public CustomTopBottomTrimmerType CustomTopTrimmerType {
            get {
                if (_customTopTrimmerType == null) {
                    // Types[0] is always present here, because the TopTrimmerLayeredTypes getter
                    // seeds one row whenever the list is empty.
                    _customTopTrimmerType = new CustomTopBottomTrimmerType(TopTrimmerLayeredTypes.Types[0], TopBottomTrimmerIsPreassembled, TopTrimmerStudCount);
                }
                return _customTopTrimmerType;
            }
            set => _customTopTrimmerType = value;
        }

       
        private CustomTopBottomTrimmerType _customBottomTrimmerType;

        public CustomTopBottomTrimmerType CustomBottomTrimmerType {
            get {
                if (_customBottomTrimmerType == null) {
                    _customBottomTrimmerType = new CustomTopBottomTrimmerType(TopTrimmerLayeredTypes.Types[0], TopBottomTrimmerIsPreassembled, BottomTrimmerStudCount);
                }
                return _customBottomTrimmerType;
            }
            set => _customBottomTrimmerType = value;
        }
        private TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> _topTrimmerLayeredTypes = new TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount>();

        /// <summary>
        /// A single row that takes its type, size and depth flag from trimmer row 0. Rotation comes
        /// from Rotate180TopTrimmer and the count from TopTrimmerStudCount, not from the trimmer
        /// row. Reading this property can build TrimmerLayeredTypes first.
        /// </summary>
        public TopBottomTrimmerLayeredTypes<SerializedTypeByDepthAndCount> TopTrimmerLayeredTypes {
            get {
                if (_topTrimmerLayeredTypes.Types.Count == 0) { 
                    // Row 0 exists here for the same reason: the TrimmerLayeredTypes getter adds
                    // at least the default row when its list is empty.
                    var trimmerLayer = TrimmerLayeredTypes.Types[0];
                    _topTrimmerLayeredTypes.Types = new List<SerializedTypeByDepthAndCount>();
                    _topTrimmerLayeredTypes.Types.Add(
                        new SerializedTypeByDepthAndCount(trimmerLayer.TypeFamilyName,
                            trimmerLayer.TypeName,
                            trimmerLayer.TypeUID,
                            trimmerLayer.Width,
                            trimmerLayer.Depth,
                            Rotate180TopTrimmer,
                            trimmerLayer.IsDepthDefinedByExternalSources,
                            TopTrimmerStudCount));
                }
                return _topTrimmerLayeredTypes;
            }
            set => _topTrimmerLayeredTypes = value;
        }

        private SillLayeredTypes<SerializedTypeByDepth> _sillLayeredTypes = new SillLayeredTypes<SerializedTypeByDepth>();

        /// <summary>
        /// The default sill list has three rows of the same type, size and depth flag. Row one uses
        /// Rotate180FirstSill and row two uses Rotate180SecondSill. Row three copies row one's
        /// rotation, which is Rotate180FirstSill.
        /// </summary>
        public SillLayeredTypes<SerializedTypeByDepth> SillLayeredTypes {
            get {
                // UseCoreDataSill goes into the depth flag of row one, and rows two and three copy
                // that flag from row one.
                if (_sillLayeredTypes.Types.Count == 0) {
                    var defaultSillRow = new SerializedTypeByDepth(SillTypeFamilyName, SillTypeName,
                        SillTypeUID, WidthSill, DepthSill, Rotate180FirstSill, UseCoreDataSill);
                    _sillLayeredTypes.Types = new List<SerializedTypeByDepth>();
                    _sillLayeredTypes.Types.Add(defaultSillRow);
                    _sillLayeredTypes.Types.Add(
                        new SerializedTypeByDepth(defaultSillRow.TypeFamilyName, defaultSillRow.TypeName,
                            defaultSillRow.TypeUID, defaultSillRow.Width, defaultSillRow.Depth,
                            Rotate180SecondSill, defaultSillRow.IsDepthDefinedByExternalSources));
                    _sillLayeredTypes.Types.Add(
                        new SerializedTypeByDepth(defaultSillRow.TypeFamilyName, defaultSillRow.TypeName,
                            defaultSillRow.TypeUID, defaultSillRow.Width, defaultSillRow.Depth,
                            defaultSillRow.Rotate180, defaultSillRow.IsDepthDefinedByExternalSources));
                }
                return _sillLayeredTypes;
            }
            set => _sillLayeredTypes = value;
        }
        /// <summary>
        /// There is no initializer, so this starts at the enum default.
        /// CreateCrippleSpacingTypeRule keeps OffsetFromStart in the list only while this property
        /// holds it.
        /// </summary>
        public CrippleSpacingType CripleSpacingType { get; set; }
  

        /// <summary>
        /// XmlSerializer requires a public parameterless constructor. Everything else is set by
        /// field and property initializers or built lazily on first read.
        /// </summary>
        public DefaultOpeningFrameInfoBase() { }

        

        public double TopCrippleDiagonalOffset { get; set; }

        #region backup
     

        public bool UseTrimmerFamilyForTopCripples { get; set; }
        public bool UseTrimmerFamilyForBottomCripples { get; set; }
        /// <summary>
        /// XmlSerializer writes enum values by member name. Renaming a member of OpeningHeaderType
        /// or OpeningSillType breaks loading of saved files as well as the Enum.Parse lookups in
        /// the update methods.
        /// </summary>
        public OpeningHeaderType HeaderType { get; set; }
        public bool HeaderIsSkylightLike { get; set; }
        public OpeningSillType SillType { get; set; }

        public bool SillIsSkylightLike { get; set; }

        /// <summary>
        /// Starts at 1. The opening overload shows CountLeft under the same row name and writes the
        /// value to both sides.
        /// </summary>
        public int KingStudCount { get; set; } = 1;
        public double KingStudSpacing { get; set; }
 
        /// <summary>
        /// Only the header class of these four is written to XML. The ShouldSerialize methods below
        /// exclude the sill, king and trimmer classes.
        /// </summary>
        public int MaterialClassHeader { get; set; } = 0;
  
        public int MaterialClassSill { get; set; } = 0;
 
        public int MaterialClassKing { get; set; } = 0;
        public int MaterialClassTrimmer { get; set; } = 0;

        /// <summary>
        /// A runtime cache that is never saved.
        /// </summary>
        [XmlIgnore]
        public BeamTypesCahce MaterialClassTypes { get; set; }       

    
        /// <summary>
        /// The UseCoreData flags are not saved. They only feed the depth flag of the seeded layered
        /// rows and of CustomKingType.
        /// </summary>
        public bool UseCoreDataSill { get; set; }
        public bool UseCoreDataHeader { get; set; }
        public bool UseCoreDataKing { get; set; }
        public bool UseCoreDataTrimmer { get; set; }
        /// <summary>
        /// These header rotate flags are not saved. They matter only while the header list is being
        /// seeded.
        /// </summary>
        public bool Rotate180FirstHeader { get; set; }
        public bool Rotate180SecondHeader { get; set; }
 
        public bool Rotate180FirstSill { get; set; }
 
        public bool Rotate180SecondSill { get; set; }
       
        public bool Rotate180FirstKing { get; set; }
         
        public bool Rotate180SecondKing { get; set; }
      
        public bool Rotate180Trimmer { get; set; }

        /// <summary>
        /// Unlike the rotate flags above, the top and bottom trimmer flags and the cripple flags
        /// below have no ShouldSerialize method, so they are written to XML.
        /// </summary>
        public bool Rotate180TopTrimmer { get; set; }
        public bool Rotate180BottomTrimmer { get; set; }

        
        public bool Rotate180TopCripple { get; set; }
        public bool Rotate180BottomCripple { get; set; }

        /// <summary>
        /// Both counts are saved with the XML. They are read when the trimmer list is seeded.
        /// </summary>
        public int TrimmerStudCount { get; set; } = 1;
        public int TrimmerRowCount { get; set; } = 1;

        /// <summary>
        /// TopTrimmerStudCount is read by the seeded top trimmer row and by CustomTopTrimmerType at
        /// its first build. It is written back from the TopTrimmerStudCount row.
        /// </summary>
        public int TopTrimmerStudCount { get; set; } = 1;
         
        public int BottomTrimmerStudCount { get; set; } = 1;
    
        public int TopCrippleStudCount { get; set; } = 1;
        public int BottomCrippleStudCount { get; set; } = 1;
    
        /// <summary>
        /// GroupName is saved. TAG reads it on every get, while the rotate rows copy it into their
        /// Group when the parameters are built.
        /// </summary>
        public string GroupName {
            get => _groupName;
            set => _groupName = value;
        }
    
        public bool DiagonalPlacingTopCripple { get; set; }
      
        /// <summary>
        /// The widths and depths are not saved. They are read only when the header, sill, king and
        /// trimmer rows are seeded.
        /// </summary>
        public double WidthHeader { get; set; }

        public double WidthSill { get; set; }

        public double DepthHeader { get; set; }

        public double DepthSill { get; set; }

        public double WidthKing { get; set; }

        public double DepthKing { get; set; }

        public double DepthTrimmer { get; set; }
        public double WidthTrimmer { get; set; }
        #endregion backup

        /// <summary>
        /// Passes rule-parameter changes on to PropertyChangedHandler. Nothing happens when no
        /// handler is set. It is virtual so derived types can react as well.
        /// </summary>
        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e) {
            PropertyChangedHandler?.Invoke(sender, e);
        }



        /// <summary>
        /// A delegate field, kept out of the XML.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        public event PropertyChangedEventHandler PropertyChanged;

        private string tag;

        /// <summary>
        /// Falls back to GroupName while no tag is set. Setting null brings the fallback back.
        /// </summary>
        [XmlIgnore]
        public string TAG {
            get => tag == null ? GroupName : tag;
            set => tag = value;
        }

        /// <summary>
        /// DisplayName has no XmlIgnore and no ShouldSerialize method, so it is saved.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// This follows the XmlSerializer ShouldSerialize&lt;Member&gt; convention. Returning false
        /// keeps the member out of the written XML, but a value already present in a file is still
        /// read on load. That makes the legacy flat fields and layered lists read-only migration
        /// input: they can seed the layered lists, but saving never writes them back.
        /// EditorBrowsable(Never) only hides these helpers from IntelliSense and has no effect at
        /// run time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaterialClassSill() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaterialClassKing() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeMaterialClassTrimmer() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataSill() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataHeader() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataKing() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeUseCoreDataTrimmer() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180FirstHeader() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180SecondHeader() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180FirstSill() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180SecondSill() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180FirstKing() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180SecondKing() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRotate180Trimmer() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthHeader() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthSill() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDepthHeader() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDepthSill() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthKing() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDepthKing() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeDepthTrimmer() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeWidthTrimmer() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSillTypeName() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSillTypeFamilyName() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypeName() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypeFamilyName() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeKingTypeName() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerTypeName() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeKingTypeFamilyName() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerTypeFamilyName() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSillTypeUID() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypeUID() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeKingStudTypeUID() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerStudTypeUID() { return false; }

        /// <summary>
        /// With the layered lists excluded, the saved type data lives in the connection properties
        /// and in TopTrimmerLayeredTypes, which have no ShouldSerialize method. Writing XML reads
        /// those getters, so saving can itself run the lazy builds.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderLayeredTypes() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHeaderTypes() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTopSupportHeaderTypes() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeTrimmerLayeredTypes() { return false; }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeSillLayeredTypes() { return false; }

   
        /// <summary>
        /// Any exception while resolving the symbol, including a missing connection definition,
        /// results in null. Callers must handle a null FamilySymbol.
        /// </summary>
        public FamilySymbol GetFramingSymbolHeader(Document doc, double coreLayerWidth, int index) {
            try {
                return CustommHeaderType.Definition.GetFirstSymbol(doc, coreLayerWidth);
            } catch { }
            return null;
        }


        /// <summary>
        /// Same rule as the header lookup: every failure gives null.
        /// </summary>
        public FamilySymbol GetFramingSymbolSill(Document doc, double coreLayerWidth, int index) {
            try {
                return CustomSillType.Definition.GetFirstSymbol(doc, coreLayerWidth);
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Resolves the symbol from the left king definition only. Any failure gives null.
        /// </summary>
        public FamilySymbol GetFramingSymbolKing(Document doc, double coreLayerWidth) {
            try {
                return CustomKingType.CustomKingTypeLeft.Definition.GetFirstSymbol(doc, coreLayerWidth);
            } catch { }
            
            return null;
        }

        /// <summary>
        /// Fills the given collection with the editable parameters for the defaults. The Name of
        /// each parameter is the key that UpdateFromRuleParametersBASE uses to find it, so a name
        /// changed here must be changed there too. The change handler is attached before any
        /// parameter is added. The whole body is wrapped in a catch that swallows every exception,
        /// so a failure part-way leaves the collection partly filled with no error shown.
        /// </summary>
        public void CreateRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> _ruleParametersEX,
            Document doc, string lengthFormat, string groupIdent, ConfigurationType ct, StructuralMaterialType mt) {
            try {
                if (GLOBAL_SETTINGS
                    .USE_WEAK_EVENTS) {
                    // With weak events enabled, the collection does not keep this object alive
                    // through the handler. The lambda tells the weak wrapper how to unsubscribe
                    // itself from the collection.
                    _ruleParametersEX.SetPropertyChangedEventHandler(
                        WPFStyles.EventsHandlers.EventHandlerUtils.MakeWeakSpecial(
                            new PropertyChangedEventHandler(PropertyChangedMy), h => _ruleParametersEX.PropertyChanged -= h));
                } else {
                    // Without weak events, the collection's handler holds a strong reference to
                    // this object for as long as the collection lives.
                    _ruleParametersEX.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));    
                }
                
                
                // Each entry's key is the enum member name. UpdateFromRuleParametersBASE parses
                // the selected key with Enum.Parse, so the keys must stay exact member names.
                var openingHeaderType = new RuleParameterExtended() {
                    Name = "openingHeaderType",
                    Caption = groupIdent + Localization.GetString("globalCaptionHeader")
                };
                //Header values
                foreach (var value in OpeningHeaderTypeUtils.GetOpeningHeaderTypes()) {
                    // Only header types allowed for HeaderStud are offered. The third argument
                    // tags each entry with the stud kind it belongs to.
                    if (OpeningHeaderTypeUtils.IsConfigurationAllowed(value, StudType.HeaderStud))
                        openingHeaderType.AddKeyValue(System.Enum.GetName(typeof(OpeningHeaderType), value),
                            OpeningHeaderTypeUtils.GetDescription(value), "HeaderStud");
                }


                // Enum.GetName returns null for a value that is not a defined member. In that case
                // the row is built with a null value.
                openingHeaderType.ValueString =
                    System.Enum.GetName(typeof(OpeningHeaderType), this.HeaderType);
                openingHeaderType.SetDataType(typeof(string));
                _ruleParametersEX.Add(openingHeaderType);

             

                // Visible only for floors and roofs, but always added. The update methods look it
                // up by name and would fail if it were missing.
                var openingHeaderRotateByRule = new RuleParameterExtended() {
                    Name = "openingHeaderRotateByRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionRotateBySlope"),
                    ValueString = Convert.ToString(HeaderRotateBySlope),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                openingHeaderRotateByRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(openingHeaderRotateByRule);

                var openingHeaderIsSkylightLikeRule = new RuleParameterExtended() {
                    Name = "openingHeaderIsSkylightLikeRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionOpeningHeaderIsSkylightLike"),
                    ValueString = Convert.ToString(HeaderIsSkylightLike),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                openingHeaderIsSkylightLikeRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(openingHeaderIsSkylightLikeRule);


     

                var openingTopSupportHeaderType = new RuleParameterExtended() {
                    Name = "openingTopSupportHeaderType",
                    Caption = groupIdent + Localization.GetString("globalCaptionTopSupportHeader")
                };
                //Header values
                foreach (var value in OpeningHeaderTypeUtils.GetOpeningHeaderTypes()) {
                    // Same filtering as the header list, but for TopSupportHeaderStud. The stored
                    // value is the enum member name.
                    if (OpeningHeaderTypeUtils.IsConfigurationAllowed(value, StudType.TopSupportHeaderStud))
                        openingTopSupportHeaderType.AddKeyValue(System.Enum.GetName(typeof(OpeningHeaderType), value),
                            OpeningHeaderTypeUtils.GetDescription(value), "TopSupportHeaderStud");
                }
                openingTopSupportHeaderType.ValueString =
                    System.Enum.GetName(typeof(OpeningHeaderType), this.TopSupportHeaderType);
                openingTopSupportHeaderType.SetDataType(typeof(string));
                _ruleParametersEX.Add(openingTopSupportHeaderType);
            

                var openingSillType = new RuleParameterExtended();
                openingSillType.Name = "openingSillType";
                openingSillType.Caption = groupIdent + "Sill";
                foreach (var value in OpeningSillTypeUtils.GetOpeningSillTypes()) {
                    // The sill list is filtered without a stud kind, and its entries get no third
                    // tag argument.
                    if (OpeningSillTypeUtils.IsConfigurationAllowed(value))
                        openingSillType.AddKeyValue(System.Enum.GetName(typeof(OpeningSillType), value),
                            OpeningHeaderTypeUtils.GetDescription(value));
                }
                openingSillType.ValueString =
                    System.Enum.GetName(typeof(OpeningSillType), this.SillType);
                openingSillType.SetDataType(typeof(string));
                _ruleParametersEX.Add(openingSillType);

                var openingSillRotateByRule = new RuleParameterExtended() {
                    Name = "openingSillRotateByRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionRotateBySlope"),
                    ValueString = Convert.ToString(SillRotateBySlope),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                openingSillRotateByRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(openingSillRotateByRule);

                var openingSillIsSkylightLikeRule = new RuleParameterExtended() {
                    Name = "openingSillIsSkylightLikeRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionOpeningSillIsSkylightLike"),
                    ValueString = Convert.ToString(SillIsSkylightLike),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                openingSillIsSkylightLikeRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(openingSillIsSkylightLikeRule);

           
         

                var kingStudCountRule = new RuleParameterExtended();
                kingStudCountRule.Name = "KingStudCount";
                kingStudCountRule.Caption = groupIdent + Localization.GetString("globalCaptionKingStudCount");
                kingStudCountRule.ValueString = Convert.ToString(KingStudCount);
                kingStudCountRule.SetDataType(typeof(int));
                _ruleParametersEX.Add(kingStudCountRule);
                // This row goes through the length constructor with lengthFormat. The cripple
                // spacing rows below use SetValueDouble instead.
                _ruleParametersEX.Add(new RuleParameterExtended(doc, "KingStudSpacing",
                    groupIdent + Localization.GetString("globalCaptionKingStudSpacing"), UnitType.UT_Length,
                    KingStudSpacing, lengthFormat, true));

                // First searches the whole collection, not only the items added by this call.
                // Parameter names must therefore be unique within one collection. If they are not,
                // the callback lands on the earliest match. If the parameter is missing, First
                // throws, and the catch skips the validator without any error.
                try {
                    _ruleParametersEX.First(x => x.Name == "KingStudSpacing").ValidationCallback =
                        Validator.ValidateDoubleValuePossitive;
                } catch { }
 
                var topTrimmerStudCountRuler = new RuleParameterExtended();
                topTrimmerStudCountRuler.Name = "TopTrimmerStudCount";
                topTrimmerStudCountRuler.Caption = groupIdent + Localization.GetString("globalCaptionTopTrimmerStudCount");
                topTrimmerStudCountRuler.ValueString = Convert.ToString(TopTrimmerStudCount);
                topTrimmerStudCountRuler.SetDataType(typeof(int));
                _ruleParametersEX.Add(topTrimmerStudCountRuler);


                var bottomTrimmerStudCountRuler = new RuleParameterExtended();
                bottomTrimmerStudCountRuler.Name = "BottomTrimmerStudCount";
                bottomTrimmerStudCountRuler.Caption = groupIdent + Localization.GetString("globalCaptionBottomTrimmerStudCount");
                bottomTrimmerStudCountRuler.ValueString = Convert.ToString(BottomTrimmerStudCount);
                bottomTrimmerStudCountRuler.SetDataType(typeof(int));
                _ruleParametersEX.Add(bottomTrimmerStudCountRuler);


                // This parameter is named "...StudCount_Rule" but holds the top cripple spacing as
                // a length. The top cripple count is in "TopCrippleNumberOfStuds_Rule". Both names
                // are lookup keys, so rename them only together with the update methods.
                var topCrippleStudCountRule = new RuleParameterExtended();
                topCrippleStudCountRule.Name = "TopCrippleStudCount_Rule";
                topCrippleStudCountRule.Caption = groupIdent + Localization.GetString("globalCaptionTopCrippleStudSpacing");
                topCrippleStudCountRule.SetValueDouble(doc, UnitType.UT_Length, TopCrippleStudSpacing, true);
                topCrippleStudCountRule.SetDataType(typeof(double));
                // The validator is set on the row directly, so there is no name lookup that could
                // fail.
                topCrippleStudCountRule.ValidationCallback = Validator.ValidateDoubleValuePossitive;
                _ruleParametersEX.Add(topCrippleStudCountRule);



                // The diagonal option is visible only for steel and read-only only for wood. For
                // any other material it is hidden but still editable, and it is still read back
                // when values are updated.
                var topCripplePlaceDiagonalRule = new RuleParameterExtended();
                topCripplePlaceDiagonalRule.IsVisible = mt == StructuralMaterialType.Steel;

                topCripplePlaceDiagonalRule.Name = "TopCripplePlaceDiagonal_Rule";
                topCripplePlaceDiagonalRule.ReadOnly = mt == StructuralMaterialType.Wood;
                // Building the parameters also changes this object. For wood, diagonal placing is
                // cleared here, before the value is shown.
                if (mt == StructuralMaterialType.Wood) {
                    DiagonalPlacingTopCripple = false;
                }
                topCripplePlaceDiagonalRule.Caption = groupIdent + Localization.GetString("globalCaptionTopCripplePlaceDiagonal");
                topCripplePlaceDiagonalRule.ValueString = Convert.ToString(DiagonalPlacingTopCripple);

                topCripplePlaceDiagonalRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(topCripplePlaceDiagonalRule);


                // Shown only for steel, like the diagonal option, but always added and always read
                // back on update.
                var topCrippleDiagonalOffsetRule = new RuleParameterExtended();
                topCrippleDiagonalOffsetRule.Name = "TopCrippleDiagonalOffset";
                topCrippleDiagonalOffsetRule.IsVisible = mt == StructuralMaterialType.Steel;
                topCrippleDiagonalOffsetRule.Caption = groupIdent + Localization.GetString("globalCaptionTopCrippleDiagonalOffsetTop");
                topCrippleDiagonalOffsetRule.SetValueDouble(doc, UnitType.UT_Length, TopCrippleDiagonalOffset,
                    true);
                topCrippleDiagonalOffsetRule.SetDataType(typeof(double));
                topCrippleDiagonalOffsetRule.ValidationCallback = Validator.ValidateDoubleValuePossitive;
                _ruleParametersEX.Add(topCrippleDiagonalOffsetRule);



                var topCrippleStudCount = new RuleParameterExtended();
                topCrippleStudCount.Name = "TopCrippleNumberOfStuds_Rule";
                topCrippleStudCount.Caption = groupIdent + Localization.GetString("globalCaptionTopCrippleNumberOfStuds");
                topCrippleStudCount.ValueString = Convert.ToString(TopCrippleStudCount);
                topCrippleStudCount.SetDataType(typeof(int));
                _ruleParametersEX.Add(topCrippleStudCount);
          
                var ruleUseTrimmerFamilyForTopCripples = new RuleParameterExtended();
                ruleUseTrimmerFamilyForTopCripples.Name = "ruleUseTrimmerFamilyForTopCripples";
                ruleUseTrimmerFamilyForTopCripples.Caption = groupIdent + Localization.GetString("globalCaptionUseTrimmerFamilyForTopCripples");
                ruleUseTrimmerFamilyForTopCripples.ValueString = Convert.ToString(UseTrimmerFamilyForTopCripples);
                ruleUseTrimmerFamilyForTopCripples.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleUseTrimmerFamilyForTopCripples);


                var ruleUseTrimmerFamilyForBottomCripples = new RuleParameterExtended();
                ruleUseTrimmerFamilyForBottomCripples.Name = "ruleUseTrimmerFamilyForBottomCripples";
                ruleUseTrimmerFamilyForBottomCripples.Caption = groupIdent + Localization.GetString("globalCaptionUseTrimmerFamilyForTopCripples");
                ruleUseTrimmerFamilyForBottomCripples.ValueString = Convert.ToString(UseTrimmerFamilyForBottomCripples);
                ruleUseTrimmerFamilyForBottomCripples.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleUseTrimmerFamilyForBottomCripples);

                // Always hidden and always false. Neither update method reads it back.
                var ruleTopCripplesPlacingByVirtualHeader = new RuleParameterExtended();
                ruleTopCripplesPlacingByVirtualHeader.IsVisible = false;
                ruleTopCripplesPlacingByVirtualHeader.Name = "ruleTopCripplesPlacingByVirtualHeader";
                ruleTopCripplesPlacingByVirtualHeader.Caption = groupIdent + Localization.GetString("globalCaptionTopCripplesPlacingByVirtualHeader");
                ruleTopCripplesPlacingByVirtualHeader.ValueString = Convert.ToString(false);
                ruleTopCripplesPlacingByVirtualHeader.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleTopCripplesPlacingByVirtualHeader);


                var topCrippleStudCountDistBySpacing = new RuleParameterExtended();
                topCrippleStudCountDistBySpacing.Name = "TopCrippleDistributeBySpacing_Rule";
                topCrippleStudCountDistBySpacing.Caption =
                    groupIdent + Localization.GetString("globalCaptionTopCrippleDistributeBySpacing");
                topCrippleStudCountDistBySpacing.ValueString = Convert.ToString(TopCrippleDistributeBySpacing);
                topCrippleStudCountDistBySpacing.SetDataType(typeof(bool));
                _ruleParametersEX.Add(topCrippleStudCountDistBySpacing);

                // Hidden, but still added so that the update lookup by name finds it and keeps the
                // stored count.
                var bottomCrippleStudCount = new RuleParameterExtended();
                bottomCrippleStudCount.IsVisible = false;
                bottomCrippleStudCount.Name = "BottomCrippleNumberOfStuds_Rule";
                bottomCrippleStudCount.Caption = groupIdent + Localization.GetString("globalCaptionBottomCrippleNumberOfStuds");
                bottomCrippleStudCount.ValueString = Convert.ToString(BottomCrippleStudCount);
                bottomCrippleStudCount.SetDataType(typeof(int));
                _ruleParametersEX.Add(bottomCrippleStudCount);

               
                var bottomCrippleStudCountDistBySpacing = new RuleParameterExtended();
                bottomCrippleStudCountDistBySpacing.IsVisible = false;
                bottomCrippleStudCountDistBySpacing.Name = "BottomCrippleDistributeBySpacing_Rule";
                bottomCrippleStudCountDistBySpacing.Caption = groupIdent +
                                                              Localization.GetString("globalCaptionBottomCrippleDistributeBySpacing");
                bottomCrippleStudCountDistBySpacing.ValueString = Convert.ToString(BottomCrippleDistributeBySpacing);
                bottomCrippleStudCountDistBySpacing.SetDataType(typeof(bool));
                _ruleParametersEX.Add(bottomCrippleStudCountDistBySpacing);



                var topCrippleType = new RuleParameterExtended();
                topCrippleType.Name = "TopCrippleType_Rule";
                // Shown only for steel, but the update methods parse this row with Enum.Parse for
                // every material, so it must always be added with a valid name.
                topCrippleType.IsVisible = mt == StructuralMaterialType.Steel;
                topCrippleType.Caption = groupIdent + Localization.GetString("globalCaptionCrippleType");
                // Every CrippleType member is offered without filtering. The selected name is
                // parsed back with Enum.Parse.
                foreach (CrippleType value in System.Enum.GetValues(typeof(CrippleType))) {
                    topCrippleType.AddKeyValue(System.Enum.GetName(typeof(CrippleType), value),
                        OpeningHeaderTypeUtils.GetDescription(value));
                }

                topCrippleType.ValueString = System.Enum.GetName(typeof(CrippleType), this.TopCriplePanelType);
                topCrippleType.SetDataType(typeof(string));
                _ruleParametersEX.Add(topCrippleType);


                // Both overloads use the same static helper, so the OffsetFromStart rule is the
                // same for defaults and for openings.
                var topCrippleSpacingTyperule = CreateCrippleSpacingTypeRule(groupIdent, CripleSpacingType);
                _ruleParametersEX.Add(topCrippleSpacingTyperule);

                // Hidden, but it still has the positive-only validator and is read back into
                // BottomCrippleStudSpacing.
                var bottomCrippleStudCountRule = new RuleParameterExtended();
                bottomCrippleStudCountRule.IsVisible = false;
                bottomCrippleStudCountRule.Name = "BottomCrippleStudCount_Rule";
                bottomCrippleStudCountRule.Caption = groupIdent + Localization.GetString("globalCaptionBottomCrippleStudSpacing");
                bottomCrippleStudCountRule.SetValueDouble(doc, UnitType.UT_Length, BottomCrippleStudSpacing, true);
                bottomCrippleStudCountRule.SetDataType(typeof(double));
                bottomCrippleStudCountRule.ValidationCallback = Validator.ValidateDoubleValuePossitive;
                _ruleParametersEX.Add(bottomCrippleStudCountRule);
 

           
                #region OPENING OFFSETS

                // A visual separator: read-only, with no value. Neither update method reads it.
                var separatorOpeningOffsets = new RuleParameterExtended();
                separatorOpeningOffsets.Name = "separatorOpeningOffsets";
                separatorOpeningOffsets.Caption = "Opening Offsets";
                separatorOpeningOffsets.ValueString = "";
                separatorOpeningOffsets.SetDataType(typeof(string));
                separatorOpeningOffsets.ReadOnly = true;
                separatorOpeningOffsets.Separtator = true;
                _ruleParametersEX.Add(separatorOpeningOffsets);


                // The offsets use the document's length display format. The validator attached
                // below allows negative values, unlike the positive-only spacing validators.
                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningTopOffset",
                    groupIdent+"Opening Top Offset", UnitType.UT_Length,
                    OffsetInfo.TopOffset, lengthFormat, true));
               

                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningBottomOffset",
                    groupIdent+"Opening Bottom Offset", UnitType.UT_Length,
                    OffsetInfo.BottomOffset, lengthFormat, true));
              

                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningLeftOffset",
                    groupIdent+"Opening Left Offset", UnitType.UT_Length,
                    OffsetInfo.LeftOffset, lengthFormat, true));
            

                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningRightOffset",
                    groupIdent+"Opening Right Offset", UnitType.UT_Length,
                    OffsetInfo.RightOffset, lengthFormat, true));
               

                // Each offset is looked up by name. The first missing one throws, and the catch
                // skips the validators that follow it.
                try {
                    _ruleParametersEX.First(x => x.Name == "OpeningTopOffset").ValidationCallback = Validator.ValidateDouble;
                    _ruleParametersEX.First(x => x.Name == "OpeningBottomOffset").ValidationCallback = Validator.ValidateDouble;
                    _ruleParametersEX.First(x => x.Name == "OpeningLeftOffset").ValidationCallback = Validator.ValidateDouble;
                    _ruleParametersEX.First(x => x.Name == "OpeningRightOffset").ValidationCallback = Validator.ValidateDouble;
                } catch { }
            
         

                #endregion OPENING OFFSETS

                // COPE

                var separatorCopeBeams = new RuleParameterExtended();
                // Read-only and without a value, like the offsets separator, and neither update
                // method reads it. It heads the rotate rows that follow.
                separatorCopeBeams.Name = "separatorCopeBeams";
                separatorCopeBeams.Caption = "Beam Coping";
                separatorCopeBeams.ValueString = "";
                separatorCopeBeams.SetDataType(typeof(string));
                separatorCopeBeams.ReadOnly = true;
                separatorCopeBeams.Separtator = true;
                _ruleParametersEX.Add(separatorCopeBeams);


                // The global settings decide visibility and read-only state. The Group lets the
                // rotate parameters be shown together under GroupName.
                var ruleRotate180FirstKingRule = new RuleParameterExtended();
                ruleRotate180FirstKingRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                // The read-only state comes from the global setting alone. mt does not change it.
                ruleRotate180FirstKingRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotate180FirstKingRule.Group = GroupName;
                ruleRotate180FirstKingRule.Name = "ruleRotate180FirstKing";
                ruleRotate180FirstKingRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                ruleRotate180FirstKingRule.ValueString =
                    Convert.ToString(Rotate180FirstKing);
                ruleRotate180FirstKingRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotate180FirstKingRule);


                var ruleRotate180SecondKingRule = new RuleParameterExtended();
                ruleRotate180SecondKingRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotate180SecondKingRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotate180SecondKingRule.Group = GroupName;
                // The name puts "Second" after "King", unlike the first king rule. It must match
                // the lookup key in the update methods exactly.
                ruleRotate180SecondKingRule.Name = "ruleRotate180KingSecond";
                ruleRotate180SecondKingRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180Second");
                ruleRotate180SecondKingRule.ValueString =
                    Convert.ToString(Rotate180SecondKing);
                ruleRotate180SecondKingRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotate180SecondKingRule);


            


                // Rotate180TopTrimmer also sets the rotation of the seeded top trimmer row, but
                // only while that list is still empty.
                var ruleRotateTopTrimmerFirstRule = new RuleParameterExtended();
                ruleRotateTopTrimmerFirstRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotateTopTrimmerFirstRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotateTopTrimmerFirstRule.Group = GroupName;
                ruleRotateTopTrimmerFirstRule.Name = "ruleRotate180TopTrimmerFirst";
                ruleRotateTopTrimmerFirstRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                ruleRotateTopTrimmerFirstRule.ValueString =
                    Convert.ToString(Rotate180TopTrimmer);
                ruleRotateTopTrimmerFirstRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotateTopTrimmerFirstRule);


                // The preassembled flag comes between the top and bottom trimmer rotate rules
                // here, but follows the top trimmer count in the opening overload. Lookups go by
                // name, so only the display order differs.
                _ruleParametersEX.Add(RuleParameterExtended.CreateBooleanParameter("TopBottomTrimmerIsPreassembled",
                    groupIdent + FramingLocalizationUtils.GetString("globalCaptionPreassembled", ""),
                    TopBottomTrimmerIsPreassembled
                    ));


                var ruleRotatebottomTrimmerFirstRule = new RuleParameterExtended();
                ruleRotatebottomTrimmerFirstRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotatebottomTrimmerFirstRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotatebottomTrimmerFirstRule.Group = GroupName;
                ruleRotatebottomTrimmerFirstRule.Name = "ruleRotate180BottomTrimmerFirst";
                ruleRotatebottomTrimmerFirstRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                ruleRotatebottomTrimmerFirstRule.ValueString =
                    Convert.ToString(Rotate180BottomTrimmer);
                ruleRotatebottomTrimmerFirstRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotatebottomTrimmerFirstRule);



                var ruleRotateTopCrippleFirstRule = new RuleParameterExtended();
                ruleRotateTopCrippleFirstRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotateTopCrippleFirstRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotateTopCrippleFirstRule.Group = GroupName;
                ruleRotateTopCrippleFirstRule.Name = "ruleRotate180TopCrippleFirst";
                ruleRotateTopCrippleFirstRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                ruleRotateTopCrippleFirstRule.ValueString =
                    Convert.ToString(Rotate180TopCripple);
                ruleRotateTopCrippleFirstRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotateTopCrippleFirstRule);


                var ruleRotateBottomCrippleFirstRule = new RuleParameterExtended();
                ruleRotateBottomCrippleFirstRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotateBottomCrippleFirstRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotateBottomCrippleFirstRule.Group = GroupName;
                ruleRotateBottomCrippleFirstRule.Name = "ruleRotate180BottomCrippleFirst";
                ruleRotateBottomCrippleFirstRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                ruleRotateBottomCrippleFirstRule.ValueString =
                    Convert.ToString(Rotate180BottomCripple);
                ruleRotateBottomCrippleFirstRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotateBottomCrippleFirstRule);
            } catch {
                // ignored
            }

        }

        /// <summary>
        /// OffsetFromStart is offered only when it is already the current value. An existing
        /// setting can keep it, but a user cannot newly pick it from the list. Every other
        /// CrippleSpacingType value is always offered. The selected value is stored as the enum
        /// member name, and UpdateFromRuleParametersBASE parses that name back with Enum.Parse.
        /// </summary>
        public static RuleParameterExtended CreateCrippleSpacingTypeRule(string groupIdent, CrippleSpacingType spacingType) {
            // This method is static and reads only its two arguments, so it can build the row
            // without an instance.
            var topCrippleSpacingTyperule = new RuleParameterExtended();
            topCrippleSpacingTyperule.Name = "CrippleSpacingType_Rule";
            topCrippleSpacingTyperule.Caption = groupIdent + Localization.GetString("globalCaptionCrippleSpacingType");
            foreach (CrippleSpacingType value in System.Enum.GetValues(typeof(CrippleSpacingType))) {
                // The condition is true for every value except OffsetFromStart, and true for that
                // one only when it is the current spacing type.
                if(value != CrippleSpacingType.OffsetFromStart || spacingType == CrippleSpacingType.OffsetFromStart)
                    topCrippleSpacingTyperule.AddKeyValue(System.Enum.GetName(typeof(CrippleSpacingType), value),
                        CrippleSpacingTypeUtils.GetCaption(value));
            }

            // When OffsetFromStart is the current value it is always among the keys, so the value
            // shown always has a matching entry.
            topCrippleSpacingTyperule.ValueString =
                System.Enum.GetName(typeof(CrippleSpacingType), spacingType);
           
            topCrippleSpacingTyperule.SetDataType(typeof(string));
            return topCrippleSpacingTyperule;
        }




        // ReSharper disable once FunctionComplexityOverflow
        public void CreateRuleParametersBASE(
            FrameOpening fOpening,
            ObservableCollectionEx<RuleParameterExtended> _ruleParametersEX,
            Document doc, string lengthFormat, string groupIdent, ConfigurationType ct, StructuralMaterialType mt) {
            // Overload for one opening. Most values are read from the opening and its stud
            // managers, with the same parameter names as the defaults overload. A single update
            // method can then read either collection.
            try {
                if (GLOBAL_SETTINGS
                    .USE_WEAK_EVENTS) {
                    _ruleParametersEX.SetPropertyChangedEventHandler(
                        WPFStyles.EventsHandlers.EventHandlerUtils.MakeWeakSpecial(
                            new PropertyChangedEventHandler(PropertyChangedMy), h => _ruleParametersEX.PropertyChanged -= h));
                } else {
                    _ruleParametersEX.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));    
                }
                
                
                // fOpening and every manager read below must be non-null. A null one throws, and
                // the outer catch stops the build at that point with the collection partly filled.
                var openingHeaderType = new RuleParameterExtended {
                    Name = "openingHeaderType",
                    Caption = groupIdent + Localization.GetString("globalCaptionHeader")
                };
                //Header values
                foreach (var value in OpeningHeaderTypeUtils.GetOpeningHeaderTypes()) {
                    if (OpeningHeaderTypeUtils.IsConfigurationAllowed(value, StudType.HeaderStud))
                        openingHeaderType.AddKeyValue(System.Enum.GetName(typeof(OpeningHeaderType), value),
                            OpeningHeaderTypeUtils.GetDescription(value), "HeaderStud");
                }


                openingHeaderType.ValueString =
                    System.Enum.GetName(typeof(OpeningHeaderType), fOpening.OpeningHeader.HeaderType);
                openingHeaderType.SetDataType(typeof(string));
                _ruleParametersEX.Add(openingHeaderType);

               

                var openingHeaderRotateByRule = new RuleParameterExtended() {
                    Name = "openingHeaderRotateByRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionRotateBySlope"),
                    ValueString = Convert.ToString(fOpening.OpeningHeader.RotateBySlope),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                openingHeaderRotateByRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(openingHeaderRotateByRule);

                var openingHeaderIsSkylightLikeRule = new RuleParameterExtended() {
                    Name = "openingHeaderIsSkylightLikeRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionOpeningHeaderIsSkylightLike"),
                    ValueString = Convert.ToString(fOpening.OpeningHeader.IsSkylightLike),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                openingHeaderIsSkylightLikeRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(openingHeaderIsSkylightLikeRule);



                var openingTopSupportHeaderType = new RuleParameterExtended() {
                    Name = "openingTopSupportHeaderType",
                     
                    Caption = groupIdent + Localization.GetString("globalCaptionTopSupportHeader")
                };
                //Header values
                foreach (var value in OpeningHeaderTypeUtils.GetOpeningHeaderTypes()) {
                    if (OpeningHeaderTypeUtils.IsConfigurationAllowed(value, StudType.TopSupportHeaderStud))
                        openingTopSupportHeaderType.AddKeyValue(System.Enum.GetName(typeof(OpeningHeaderType), value),
                            OpeningHeaderTypeUtils.GetDescription(value), "TopSupportHeaderStud");
                }
                openingTopSupportHeaderType.ValueString =
                    System.Enum.GetName(typeof(OpeningHeaderType), fOpening.TopSupportHeader.HeaderType);
                openingTopSupportHeaderType.SetDataType(typeof(string));
                _ruleParametersEX.Add(openingTopSupportHeaderType);

                var openingSillType = new RuleParameterExtended();
                openingSillType.Name = "openingSillType";
                openingSillType.Caption = groupIdent + "Sill";
                foreach (var value in OpeningSillTypeUtils.GetOpeningSillTypes()) {
                    if (OpeningSillTypeUtils.IsConfigurationAllowed(value))
                        openingSillType.AddKeyValue(System.Enum.GetName(typeof(OpeningSillType), value),
                            OpeningHeaderTypeUtils.GetDescription(value));
                }
                openingSillType.ValueString =
                    System.Enum.GetName(typeof(OpeningSillType), fOpening.OpeningSill.SillType);
                openingSillType.SetDataType(typeof(string));
                _ruleParametersEX.Add(openingSillType);

                var openingSillRotateByRule = new RuleParameterExtended() {
                    Name = "openingSillRotateByRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionRotateBySlope"),
                    ValueString = Convert.ToString(fOpening.OpeningSill.RotateBySlope),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                openingSillRotateByRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(openingSillRotateByRule);

                var openingSillIsSkylightLikeRule = new RuleParameterExtended() {
                    Name = "openingSillIsSkylightLikeRule",
                    Caption = groupIdent + Localization.GetString("globalCaptionOpeningSillIsSkylightLike"),
                    ValueString = Convert.ToString(fOpening.OpeningSill.IsSkylightLike),
                    IsVisible = GLOBAL_STATE.IsFloorRoof()
                };
                openingSillIsSkylightLikeRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(openingSillIsSkylightLikeRule);

            

        

                var kingStudCountRule = new RuleParameterExtended();
                kingStudCountRule.Name = "KingStudCount";
                kingStudCountRule.Caption = groupIdent + Localization.GetString("globalCaptionKingStudCount");
                // The left count stands for both sides, because the update writes the same value
                // to CountRight.
                kingStudCountRule.ValueString = Convert.ToString(fOpening.KingStudsManager.CountLeft);
                kingStudCountRule.SetDataType(typeof(int));
                _ruleParametersEX.Add(kingStudCountRule);
                // The opening's ClearSpacing is shown under the row name KingStudSpacing, the same
                // name the defaults use, and is written back to ClearSpacing on update.
                _ruleParametersEX.Add(new RuleParameterExtended(doc, "KingStudSpacing",
                    groupIdent + Localization.GetString("globalCaptionKingStudSpacing"), UnitType.UT_Length,
                    fOpening.KingStudsManager.ClearSpacing, lengthFormat, true));

                try {
                    _ruleParametersEX.First(x => x.Name == "KingStudSpacing").ValidationCallback =
                        Validator.ValidateDoubleValuePossitive;
                } catch { }
  
                var topTrimmerStudCountRuler = new RuleParameterExtended();
                topTrimmerStudCountRuler.Name = "TopTrimmerStudCount";
                topTrimmerStudCountRuler.Caption =
                    groupIdent + Localization.GetString("globalCaptionTopTrimmerStudCount");
                topTrimmerStudCountRuler.ValueString = Convert.ToString(fOpening.TopTrimmerStudsManager.CountLeft);
                topTrimmerStudCountRuler.SetDataType(typeof(int));
                _ruleParametersEX.Add(topTrimmerStudCountRuler);
                _ruleParametersEX.Add(RuleParameterExtended.CreateBooleanParameter("TopBottomTrimmerIsPreassembled",
                    groupIdent + FramingLocalizationUtils.GetString("globalCaptionPreassembled", ""),
                    fOpening.OpeningSettings.TopBottomTrimmerIsPreassembled
                ));

                var bottomTrimmerStudCountRuler = new RuleParameterExtended();
                bottomTrimmerStudCountRuler.Name = "BottomTrimmerStudCount";
                bottomTrimmerStudCountRuler.Caption =
                    groupIdent + Localization.GetString("globalCaptionBottomTrimmerStudCount");
                bottomTrimmerStudCountRuler.ValueString =
                    Convert.ToString(fOpening.BottomTrimmerStudsManager.CountLeft);
                bottomTrimmerStudCountRuler.SetDataType(typeof(int));
                _ruleParametersEX.Add(bottomTrimmerStudCountRuler);

                var topCrippleStudCountRule = new RuleParameterExtended();
                topCrippleStudCountRule.Name = "TopCrippleStudCount_Rule";
                topCrippleStudCountRule.Caption = groupIdent + Localization.GetString("globalCaptionTopCrippleStudSpacing");
                topCrippleStudCountRule.SetValueDouble(doc, UnitType.UT_Length,
                    fOpening.TopCrippleStudsManager.TopCrippleStudSpacing, true);
                topCrippleStudCountRule.SetDataType(typeof(double));
                topCrippleStudCountRule.ValidationCallback = Validator.ValidateDoubleValuePossitive;
                _ruleParametersEX.Add(topCrippleStudCountRule);


                var topCripplePlaceDiagonalRule = new RuleParameterExtended();
                topCripplePlaceDiagonalRule.IsVisible = mt == StructuralMaterialType.Steel;
                
                topCripplePlaceDiagonalRule.Name = "TopCripplePlaceDiagonal_Rule";
                topCripplePlaceDiagonalRule.ReadOnly = mt == StructuralMaterialType.Wood;
                // As in the defaults overload, wood clears the flag, here on the opening's top
                // cripple manager, before the value is shown.
                if (mt == StructuralMaterialType.Wood) {
                    fOpening.TopCrippleStudsManager.DiagonalPlacingCripple = false;
                }
                topCripplePlaceDiagonalRule.Caption = groupIdent + Localization.GetString("globalCaptionTopCripplePlaceDiagonal");
                topCripplePlaceDiagonalRule.ValueString =
                    Convert.ToString(fOpening.TopCrippleStudsManager.DiagonalPlacingCripple);

                topCripplePlaceDiagonalRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(topCripplePlaceDiagonalRule);


                var topCrippleDiagonalOffsetRule = new RuleParameterExtended();
                topCrippleDiagonalOffsetRule.Name = "TopCrippleDiagonalOffset";
                topCrippleDiagonalOffsetRule.IsVisible = mt == StructuralMaterialType.Steel;
                topCrippleDiagonalOffsetRule.Caption =
                    groupIdent + Localization.GetString("globalCaptionTopCrippleDiagonalOffsetTop");
                topCrippleDiagonalOffsetRule.SetValueDouble(doc, UnitType.UT_Length, fOpening.TopCrippleStudsManager.TopCrippleDiagonalOffset,
                    true);
                topCrippleDiagonalOffsetRule.SetDataType(typeof(double));
                topCrippleDiagonalOffsetRule.ValidationCallback = Validator.ValidateDoubleValuePossitive;
                _ruleParametersEX.Add(topCrippleDiagonalOffsetRule);



                var topCrippleStudCount = new RuleParameterExtended();
                topCrippleStudCount.Name = "TopCrippleNumberOfStuds_Rule";
                topCrippleStudCount.Caption = groupIdent + Localization.GetString("globalCaptionTopCrippleNumberOfStuds");
                topCrippleStudCount.ValueString = Convert.ToString(fOpening.TopCrippleStudsManager.StudCount);
                topCrippleStudCount.SetDataType(typeof(int));
                _ruleParametersEX.Add(topCrippleStudCount);
                var ruleUseTrimmerFamilyForTopCripples = new RuleParameterExtended();
                ruleUseTrimmerFamilyForTopCripples.Name = "ruleUseTrimmerFamilyForTopCripples";
                ruleUseTrimmerFamilyForTopCripples.Caption = groupIdent + Localization.GetString("globalCaptionUseTrimmerFamilyForTopCripples");
                ruleUseTrimmerFamilyForTopCripples.ValueString = Convert.ToString(fOpening.TopCrippleStudsManager.UseTrimmerFamilyForTopCripples);
                ruleUseTrimmerFamilyForTopCripples.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleUseTrimmerFamilyForTopCripples);


                var ruleUseTrimmerFamilyForBottomCripples = new RuleParameterExtended();
                ruleUseTrimmerFamilyForBottomCripples.Name = "ruleUseTrimmerFamilyForBottomCripples";
                ruleUseTrimmerFamilyForBottomCripples.Caption = groupIdent + Localization.GetString("globalCaptionUseTrimmerFamilyForTopCripples");
                ruleUseTrimmerFamilyForBottomCripples.ValueString = Convert.ToString(fOpening.BottomCrippleStudsManager.UseTrimmerFamilyForTopCripples);
                ruleUseTrimmerFamilyForBottomCripples.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleUseTrimmerFamilyForBottomCripples);

                var ruleTopCripplesPlacingByVirtualHeader = new RuleParameterExtended();
                ruleTopCripplesPlacingByVirtualHeader.IsVisible = false;
                ruleTopCripplesPlacingByVirtualHeader.Name = "ruleTopCripplesPlacingByVirtualHeader";
                ruleTopCripplesPlacingByVirtualHeader.Caption = groupIdent + Localization.GetString("globalCaptionTopCripplesPlacingByVirtualHeader");
                ruleTopCripplesPlacingByVirtualHeader.ValueString = Convert.ToString(false);
                ruleTopCripplesPlacingByVirtualHeader.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleTopCripplesPlacingByVirtualHeader);

                var topCrippleStudCountDistBySpacing = new RuleParameterExtended();
                topCrippleStudCountDistBySpacing.Name = "TopCrippleDistributeBySpacing_Rule";
                topCrippleStudCountDistBySpacing.Caption =
                    groupIdent + Localization.GetString("globalCaptionTopCrippleDistributeBySpacing");
                topCrippleStudCountDistBySpacing.ValueString =
                    Convert.ToString(fOpening.TopCrippleStudsManager.DistributeBySpacing);
                topCrippleStudCountDistBySpacing.SetDataType(typeof(bool));
                _ruleParametersEX.Add(topCrippleStudCountDistBySpacing);

                var bottomCrippleStudCount = new RuleParameterExtended();
                bottomCrippleStudCount.IsVisible = false;
                bottomCrippleStudCount.Name = "BottomCrippleNumberOfStuds_Rule";
                bottomCrippleStudCount.Caption = groupIdent + Localization.GetString("globalCaptionBottomCrippleNumberOfStuds");
                bottomCrippleStudCount.ValueString = Convert.ToString(fOpening.BottomCrippleStudsManager.StudCount);
                bottomCrippleStudCount.SetDataType(typeof(int));
                _ruleParametersEX.Add(bottomCrippleStudCount);

               
                var bottomCrippleStudCountDistBySpacing = new RuleParameterExtended();
                bottomCrippleStudCountDistBySpacing.IsVisible = false;
                bottomCrippleStudCountDistBySpacing.Name = "BottomCrippleDistributeBySpacing_Rule";
                bottomCrippleStudCountDistBySpacing.Caption = groupIdent +
                                                              Localization.GetString("globalCaptionBottomCrippleDistributeBySpacing");
                bottomCrippleStudCountDistBySpacing.ValueString = Convert.ToString(fOpening.BottomCrippleStudsManager.DistributeBySpacing);
                bottomCrippleStudCountDistBySpacing.SetDataType(typeof(bool));
                _ruleParametersEX.Add(bottomCrippleStudCountDistBySpacing);


                var topCrippleType = new RuleParameterExtended();
                topCrippleType.Name = "TopCrippleType_Rule";
                topCrippleType.IsVisible = mt == StructuralMaterialType.Steel;
                topCrippleType.Caption = groupIdent + Localization.GetString("globalCaptionCrippleType");
                foreach (CrippleType value in System.Enum.GetValues(typeof(CrippleType))) {
                    topCrippleType.AddKeyValue(System.Enum.GetName(typeof(CrippleType), value),
                        OpeningHeaderTypeUtils.GetDescription(value));
                }

                topCrippleType.ValueString =
                    System.Enum.GetName(typeof(CrippleType), fOpening.TopCrippleStudsManager.CriplePanelType);
                topCrippleType.SetDataType(typeof(string));
                _ruleParametersEX.Add(topCrippleType);


                var topCrippleSpacingTyperule = CreateCrippleSpacingTypeRule(groupIdent, fOpening.TopCrippleStudsManager.SpacingType);
                _ruleParametersEX.Add(topCrippleSpacingTyperule);

                var bottomCrippleStudCountRule = new RuleParameterExtended();
                bottomCrippleStudCountRule.IsVisible = false;
                bottomCrippleStudCountRule.Name = "BottomCrippleStudCount_Rule";
                bottomCrippleStudCountRule.Caption = groupIdent + Localization.GetString("globalCaptionBottomCrippleStudSpacing");
                bottomCrippleStudCountRule.SetValueDouble(doc, UnitType.UT_Length,
                    fOpening.BottomCrippleStudsManager.BottomCrippleStudSpacing, true);
                bottomCrippleStudCountRule.ValidationCallback = Validator.ValidateDoubleValuePossitive;
                bottomCrippleStudCountRule.SetDataType(typeof(double));
                _ruleParametersEX.Add(bottomCrippleStudCountRule);



#region OPENING OFFSETS
                var separatorOpeningOffsets = new RuleParameterExtended();
                separatorOpeningOffsets.Name = "separatorOpeningOffsets";
                separatorOpeningOffsets.Caption = "Opening Offsets";
                separatorOpeningOffsets.ValueString = "";
                separatorOpeningOffsets.SetDataType(typeof(string));
                separatorOpeningOffsets.ReadOnly = true;
                separatorOpeningOffsets.Separtator = true;
                _ruleParametersEX.Add(separatorOpeningOffsets);


                // The offsets come from the opening's OpeningInfo.OffsetInfo, not from the
                // OffsetInfo of these defaults.
                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningTopOffset",
                    groupIdent + "Opening Top Offset", UnitType.UT_Length,
                    fOpening.OpeningInfo.OffsetInfo.TopOffset, lengthFormat, true));
               

                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningBottomOffset",
                    groupIdent + "Opening Bottom Offset", UnitType.UT_Length,
                    fOpening.OpeningInfo.OffsetInfo.BottomOffset, lengthFormat, true));
              

                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningLeftOffset",
                    groupIdent + "Opening Left Offset", UnitType.UT_Length,
                    fOpening.OpeningInfo.OffsetInfo.LeftOffset, lengthFormat, true));

                _ruleParametersEX.Add(new RuleParameterExtended(doc, "OpeningRightOffset",
                    groupIdent + "Opening Right Offset", UnitType.UT_Length,
                    fOpening.OpeningInfo.OffsetInfo.RightOffset, lengthFormat, true));
               
                try {
                    _ruleParametersEX.First(x => x.Name == "OpeningTopOffset").ValidationCallback = Validator.ValidateDouble;
                    _ruleParametersEX.First(x => x.Name == "OpeningBottomOffset").ValidationCallback = Validator.ValidateDouble;
                    _ruleParametersEX.First(x => x.Name == "OpeningLeftOffset").ValidationCallback = Validator.ValidateDouble;
                    _ruleParametersEX.First(x => x.Name == "OpeningRightOffset").ValidationCallback = Validator.ValidateDouble;
                } catch { }
#endregion OPENING OFFSETS

                // COPE

                var separatorCopeBeams = new RuleParameterExtended();
                separatorCopeBeams.Name = "separatorCopeBeams";
                separatorCopeBeams.Caption = "Beam Coping";
                separatorCopeBeams.ValueString = "";
                separatorCopeBeams.SetDataType(typeof(string));
                separatorCopeBeams.ReadOnly = true;
                separatorCopeBeams.Separtator = true;
                _ruleParametersEX.Add(separatorCopeBeams);



            

                var ruleRotate180FirstKingRule = new RuleParameterExtended();
                ruleRotate180FirstKingRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotate180FirstKingRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotate180FirstKingRule.Group = GroupName;
                ruleRotate180FirstKingRule.Name = "ruleRotate180FirstKing";
                ruleRotate180FirstKingRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                ruleRotate180FirstKingRule.ValueString =
                    Convert.ToString(fOpening.KingStudsManager.Rotate180First);
                ruleRotate180FirstKingRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotate180FirstKingRule);


                var ruleRotate180SecondKingRule = new RuleParameterExtended();
                ruleRotate180SecondKingRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotate180SecondKingRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotate180SecondKingRule.Group = GroupName;
                ruleRotate180SecondKingRule.Name = "ruleRotate180KingSecond";
                ruleRotate180SecondKingRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180Second");
                ruleRotate180SecondKingRule.ValueString =
                    Convert.ToString(fOpening.KingStudsManager.Rotate180Second);
                ruleRotate180SecondKingRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotate180SecondKingRule);

            

            

                var ruleRotateTopTrimmerFirstRule = new RuleParameterExtended();
                ruleRotateTopTrimmerFirstRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotateTopTrimmerFirstRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotateTopTrimmerFirstRule.Group = GroupName;
                ruleRotateTopTrimmerFirstRule.Name = "ruleRotate180TopTrimmerFirst";
                ruleRotateTopTrimmerFirstRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                ruleRotateTopTrimmerFirstRule.ValueString =
                    Convert.ToString(fOpening.TopTrimmerStudsManager.Rotate180First);
                ruleRotateTopTrimmerFirstRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotateTopTrimmerFirstRule);


                var ruleRotatebottomTrimmerFirstRule = new RuleParameterExtended();
                ruleRotatebottomTrimmerFirstRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotatebottomTrimmerFirstRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotatebottomTrimmerFirstRule.Group = GroupName;
                ruleRotatebottomTrimmerFirstRule.Name = "ruleRotate180BottomTrimmerFirst";
                ruleRotatebottomTrimmerFirstRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                ruleRotatebottomTrimmerFirstRule.ValueString =
                    Convert.ToString(fOpening.BottomTrimmerStudsManager.Rotate180First);
                ruleRotatebottomTrimmerFirstRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotatebottomTrimmerFirstRule);



                var ruleRotateTopCrippleFirstRule = new RuleParameterExtended();
                ruleRotateTopCrippleFirstRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotateTopCrippleFirstRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotateTopCrippleFirstRule.Group = GroupName;
                ruleRotateTopCrippleFirstRule.Name = "ruleRotate180TopCrippleFirst";
                ruleRotateTopCrippleFirstRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                ruleRotateTopCrippleFirstRule.ValueString =
                    Convert.ToString(fOpening.TopCrippleStudsManager.Rotate180First);
                ruleRotateTopCrippleFirstRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotateTopCrippleFirstRule);


                var ruleRotateBottomCrippleFirstRule = new RuleParameterExtended();
                ruleRotateBottomCrippleFirstRule.IsVisible = GLOBAL_SETTINGS.IsRotate180Visible();
                ruleRotateBottomCrippleFirstRule.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                ruleRotateBottomCrippleFirstRule.Group = GroupName;
                ruleRotateBottomCrippleFirstRule.Name = "ruleRotate180BottomCrippleFirst";
                ruleRotateBottomCrippleFirstRule.Caption = groupIdent + Localization.GetString("globalCaptionRotate180");
                ruleRotateBottomCrippleFirstRule.ValueString =
                    Convert.ToString(fOpening.BottomCrippleStudsManager.Rotate180First);
                ruleRotateBottomCrippleFirstRule.SetDataType(typeof(bool));
                _ruleParametersEX.Add(ruleRotateBottomCrippleFirstRule);
            } catch {
                // ignored
            }

        }
        /// <summary>
        /// Each call replaces RuleParametersB with a new collection. The old parameters are dropped
        /// together with any edits in them.
        /// </summary>
        public void CreateRuleParameters(
            Document doc, string lengthFormat, string groupIdent, ConfigurationType ct, StructuralMaterialType mt) {
            _ruleParametersB = new ObservableCollectionEx<RuleParameterExtended>();
            CreateRuleParametersBASE(_ruleParametersB, doc, lengthFormat, groupIdent, ct, mt);
        }
        /// <summary>
        /// Reads RuleParametersB. CreateRuleParameters must have run first, or the lookups fail on
        /// a null collection.
        /// </summary>
        public virtual void UpdateFromRuleParameters(Document doc) {
            UpdateFromRuleParametersBASE(RuleParametersB, doc);
        }

        /// <summary>
        /// Copies the edited parameters back into these defaults, looking each one up by its Name.
        /// Find returns null when a name is missing, and the following call then throws
        /// NullReferenceException. Enum.Parse throws when the stored text is not a member name.
        /// Apart from the four values guarded below, any such exception stops the method. Every
        /// assignment made before that point stays applied, so the object can be left partly
        /// updated.
        /// </summary>
        public virtual void UpdateFromRuleParametersBASE(ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc) {
            // Header and sill types are parsed first, so a bad header name stops the method before
            // any other value changes.
            HeaderType = (OpeningHeaderType) System.Enum.Parse(typeof(OpeningHeaderType),
                ruleParametersEX.ToList().Find(x => x.Name == "openingHeaderType").GetValueString()); 

            SillType = (OpeningSillType)System.Enum.Parse(typeof(OpeningSillType),
                ruleParametersEX.ToList().Find(x => x.Name == "openingSillType").GetValueString());
            // A failure in this guarded block stops the rest of its bool reads but not the
            // assignments after the block.
            try {
                HeaderIsSkylightLike = ruleParametersEX.FindParameter("openingHeaderIsSkylightLikeRule").GetValueBoolean();
                HeaderRotateBySlope = ruleParametersEX.FindParameter("openingHeaderRotateByRule").GetValueBoolean();

                SillIsSkylightLike = ruleParametersEX.FindParameter("openingSillIsSkylightLikeRule").GetValueBoolean();
                SillRotateBySlope = ruleParametersEX.FindParameter("openingSillRotateByRule").GetValueBoolean();
            } catch{}

          

            TopSupportHeaderType = (OpeningHeaderType)System.Enum.Parse(typeof(OpeningHeaderType), ruleParametersEX.ToList().Find(x => x.Name == "openingTopSupportHeaderType").GetValueString());




           
          

            // ToList copies the collection again for every lookup. Find then returns the first
            // match by name, or null when there is none.
            this.KingStudCount = ruleParametersEX.ToList().Find(x => x.Name == "KingStudCount").GetValueInteger(KingStudCount);
            // The current spacing is passed in together with doc and UT_Length. Every length read
            // below follows the same pattern.
            this.KingStudSpacing = ruleParametersEX.ToList().Find(x => x.Name == "KingStudSpacing").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, KingStudSpacing);
           
            this.TopTrimmerStudCount = ruleParametersEX.ToList().Find(x => x.Name == "TopTrimmerStudCount").GetValueInteger(TopTrimmerStudCount);
            this.BottomTrimmerStudCount = ruleParametersEX.ToList().Find(x => x.Name == "BottomTrimmerStudCount").GetValueInteger(BottomTrimmerStudCount);


       

            // The offsets are written into the existing OffsetInfo object, so anything holding a
            // reference to it sees the new values.
            OffsetInfo.TopOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningTopOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.TopOffset);
            OffsetInfo.BottomOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningBottomOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.BottomOffset);
            OffsetInfo.LeftOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningLeftOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.LeftOffset);
            OffsetInfo.RightOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningRightOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.RightOffset);
     
 
            this.BottomCrippleStudSpacing =
                ruleParametersEX.ToList().Find(x => x.Name == "BottomCrippleStudCount_Rule")
                    .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, BottomCrippleStudSpacing);
            this.TopCrippleStudSpacing = ruleParametersEX.ToList().Find(x => x.Name == "TopCrippleStudCount_Rule")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, TopCrippleStudSpacing);

     
            // This is read back even when the row is hidden for materials other than steel. For
            // wood the row was built read-only with false, so false is written back.
            this.DiagonalPlacingTopCripple =
                ruleParametersEX.ToList().Find(x => x.Name == "TopCripplePlaceDiagonal_Rule")
                    .GetValueBoolean();
            this.TopCrippleDiagonalOffset = ruleParametersEX.ToList().Find(x => x.Name == "TopCrippleDiagonalOffset")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, TopCrippleDiagonalOffset);
          

     
            this.TopCrippleStudCount = ruleParametersEX.FindParameter("TopCrippleNumberOfStuds_Rule").GetValueInteger(TopCrippleStudCount);
            this.TopCrippleDistributeBySpacing = ruleParametersEX.FindParameter("TopCrippleDistributeBySpacing_Rule").GetValueBoolean();
            UseTrimmerFamilyForTopCripples = ruleParametersEX.ToList().Find(x => x.Name == "ruleUseTrimmerFamilyForTopCripples").GetValueBoolean();
            UseTrimmerFamilyForBottomCripples = ruleParametersEX.ToList().Find(x => x.Name == "ruleUseTrimmerFamilyForBottomCripples").GetValueBoolean();
        
            this.BottomCrippleStudCount =
                ruleParametersEX.ToList().Find(x => x.Name == "BottomCrippleNumberOfStuds_Rule")
                    .GetValueInteger(TopCrippleStudCount);
            this.BottomCrippleDistributeBySpacing =
                ruleParametersEX.ToList().Find(x => x.Name == "BottomCrippleDistributeBySpacing_Rule")
                    .GetValueBoolean();

            // A bad cripple type name throws only after all the counts, spacings and offsets above
            // have been set.
            this.TopCriplePanelType = (CrippleType) System.Enum.Parse(typeof(CrippleType),
                ruleParametersEX.ToList().Find(x => x.Name == "TopCrippleType_Rule")
                    .GetValueString());
            this.CripleSpacingType = (CrippleSpacingType)System.Enum.Parse(typeof(CrippleSpacingType),
                ruleParametersEX.ToList().Find(x => x.Name == "CrippleSpacingType_Rule").GetValueString());
       
  

            // The king rotate flags reach CustomKingType only if it has not been built yet.
            this.Rotate180FirstKing =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180FirstKing").GetValueBoolean();
            this.Rotate180SecondKing =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180KingSecond").GetValueBoolean();
           
            this.Rotate180TopTrimmer =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180TopTrimmerFirst").GetValueBoolean();
            this.Rotate180BottomTrimmer =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180BottomTrimmerFirst").GetValueBoolean();
 
            
            this.Rotate180TopCripple =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180TopCrippleFirst").GetValueBoolean();
            this.Rotate180BottomCripple =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180BottomCrippleFirst").GetValueBoolean();
            // UpdateBoolean is given the current flag together with the parameter name, and its
            // result replaces the flag.
            TopBottomTrimmerIsPreassembled = ruleParametersEX.UpdateBoolean("TopBottomTrimmerIsPreassembled", TopBottomTrimmerIsPreassembled);

        }


        /// <summary>
        /// Writes the edited parameters into one opening instead of into the defaults. Missing
        /// names and bad enum text throw here with no guard at all. Values assigned before the
        /// failure stay applied to the opening.
        /// </summary>
        public virtual void UpdateFromRuleParametersBASE(FrameOpening fOpening, ObservableCollectionEx<RuleParameterExtended> ruleParametersEX, Document doc, TotalFrame frame) {

            // The header type is parsed first, so a bad header name leaves the opening unchanged.
            fOpening.OpeningHeader.HeaderType = (OpeningHeaderType)System.Enum.Parse(typeof(OpeningHeaderType),
                ruleParametersEX.ToList().Find(x => x.Name == "openingHeaderType").GetValueString());
 
          
            fOpening.TopSupportHeader.HeaderType = (OpeningHeaderType)System.Enum.Parse(typeof(OpeningHeaderType), ruleParametersEX.ToList().Find(x => x.Name == "openingTopSupportHeaderType").GetValueString());



            fOpening.OpeningHeader.IsSkylightLike = ruleParametersEX.FindParameter("openingHeaderIsSkylightLikeRule").GetValueBoolean();
            fOpening.OpeningHeader.RotateBySlope = ruleParametersEX.FindParameter("openingHeaderRotateByRule").GetValueBoolean();

            fOpening.OpeningSill.IsSkylightLike = ruleParametersEX.FindParameter("openingSillIsSkylightLikeRule").GetValueBoolean();
            fOpening.OpeningSill.RotateBySlope = ruleParametersEX.FindParameter("openingSillRotateByRule").GetValueBoolean();

            fOpening.OpeningSill.SillType = (OpeningSillType)System.Enum.Parse(typeof(OpeningSillType),
                ruleParametersEX.ToList().Find(x => x.Name == "openingSillType").GetValueString());
            // The trimmer manager is refreshed from the opening's CustomTrimmerType, not from the
            // parameter collection. This happens before the king and cripple values are applied.
            TrimmerVM.UpdateTrimmerManager(fOpening.TrimmerStudsManager, fOpening.OpeningSettings.CustomTrimmerType, doc, frame, false);

            // The fallback values passed here come from these defaults, not from the opening's
            // current settings.
            fOpening.KingStudsManager.ClearSpacing = ruleParametersEX.ToList().Find(x => x.Name == "KingStudSpacing").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, KingStudSpacing);
            fOpening.KingStudsManager.CountLeft = ruleParametersEX.ToList().Find(x => x.Name == "KingStudCount").GetValueInteger(KingStudCount);
            // Only a single king stud count is edited, so the right side is always set equal to
            // the left. Example: entering 2 gives two king studs on each side.
            fOpening.KingStudsManager.CountRight = fOpening.KingStudsManager.CountLeft;


         
            // Offsets go to the opening's own OffsetInfo. The defaults' offsets are passed only as
            // the fallback values.
            fOpening.OpeningInfo.OffsetInfo.TopOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningTopOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.TopOffset);
            fOpening.OpeningInfo.OffsetInfo.BottomOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningBottomOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.BottomOffset);
            fOpening.OpeningInfo.OffsetInfo.LeftOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningLeftOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.LeftOffset);
            fOpening.OpeningInfo.OffsetInfo.RightOffset = ruleParametersEX.ToList().Find(x => x.Name == "OpeningRightOffset").GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, OffsetInfo.RightOffset);
      

            // The bottom cripple count is mirrored to the right side, in the same way as for the
            // king studs.
            fOpening.BottomCrippleStudsManager.CountLeft = ruleParametersEX.ToList().Find(x => x.Name == "BottomCrippleNumberOfStuds_Rule")
                .GetValueInteger(BottomCrippleStudCount);
            fOpening.BottomCrippleStudsManager.CountRight = fOpening.BottomCrippleStudsManager.CountLeft;

            fOpening.TopCrippleStudsManager.TopCrippleStudSpacing = ruleParametersEX.ToList().Find(x => x.Name == "TopCrippleStudCount_Rule")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length,
                    fOpening.TopCrippleStudsManager.TopCrippleStudSpacing);
            fOpening.BottomCrippleStudsManager.BottomCrippleStudSpacing =
                ruleParametersEX.ToList().Find(x => x.Name == "BottomCrippleStudCount_Rule")
                    .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length,
                        fOpening.TopCrippleStudsManager.BottomCrippleStudSpacing);
            fOpening.TopCrippleStudsManager.DiagonalPlacingCripple =
                     ruleParametersEX.ToList().Find(x => x.Name == "TopCripplePlaceDiagonal_Rule")
                         .GetValueBoolean();
            fOpening.TopCrippleStudsManager.TopCrippleDiagonalOffset = ruleParametersEX.ToList().Find(x => x.Name == "TopCrippleDiagonalOffset")
                .GetValueDoubleFromDoubleOfFractional(doc, UnitType.UT_Length, fOpening.TopCrippleStudsManager.TopCrippleDiagonalOffset);

        
            fOpening.TopCrippleStudsManager.StudCount =
                 ruleParametersEX.ToList().Find(x => x.Name == "TopCrippleNumberOfStuds_Rule").GetValueInteger(fOpening.TopCrippleStudsManager.StudCount);
            fOpening.TopCrippleStudsManager.DistributeBySpacing =
                ruleParametersEX.ToList().Find(x => x.Name == "TopCrippleDistributeBySpacing_Rule").GetValueBoolean();

            fOpening.TopCrippleStudsManager.UseTrimmerFamilyForTopCripples =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleUseTrimmerFamilyForTopCripples").GetValueBoolean();
            // The same row already set CountLeft and CountRight above, so all three bottom counts
            // come from one entry.
            fOpening.BottomCrippleStudsManager.StudCount =
                ruleParametersEX.ToList().Find(x => x.Name == "BottomCrippleNumberOfStuds_Rule")
                        .GetValueInteger(fOpening.TopCrippleStudsManager.StudCount);
            fOpening.BottomCrippleStudsManager.DistributeBySpacing =
                ruleParametersEX.ToList().Find(x => x.Name == "BottomCrippleDistributeBySpacing_Rule")
                    .GetValueBoolean();

            fOpening.BottomCrippleStudsManager.UseTrimmerFamilyForTopCripples =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleUseTrimmerFamilyForBottomCripples").GetValueBoolean();
            // A bad cripple type or spacing name stops the method here, before any rotate flag or
            // the preassembled flag is written.
            fOpening.TopCrippleStudsManager.CriplePanelType = (CrippleType)System.Enum.Parse(typeof(CrippleType),
                               ruleParametersEX.ToList().Find(x => x.Name == "TopCrippleType_Rule")
                                   .GetValueString());
            fOpening.TopCrippleStudsManager.SpacingType = (CrippleSpacingType)System.Enum.Parse(typeof(CrippleSpacingType),
                ruleParametersEX.ToList().Find(x => x.Name == "CrippleSpacingType_Rule")
                    .GetValueString());
       



            fOpening.KingStudsManager.Rotate180First =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180FirstKing").GetValueBoolean();
            fOpening.KingStudsManager.Rotate180Second =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180KingSecond").GetValueBoolean();

            fOpening.TopTrimmerStudsManager.Rotate180First =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180TopTrimmerFirst").GetValueBoolean();
            fOpening.BottomTrimmerStudsManager.Rotate180First =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180BottomTrimmerFirst").GetValueBoolean();
           
            fOpening.TopCrippleStudsManager.Rotate180First =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180TopCrippleFirst").GetValueBoolean();
            fOpening.BottomCrippleStudsManager.Rotate180First =
                ruleParametersEX.ToList().Find(x => x.Name == "ruleRotate180BottomCrippleFirst").GetValueBoolean();
           
            // The flag is stored on the opening's settings, not on these defaults.
            fOpening.OpeningSettings.TopBottomTrimmerIsPreassembled = ruleParametersEX.UpdateBoolean("TopBottomTrimmerIsPreassembled", fOpening.OpeningSettings.TopBottomTrimmerIsPreassembled);



        }
    }
}
