/*
 * Exposes one custom join definition to the settings UI as a single rule parameter. The
 * constructor stores the document, types filter and the inputs that make up the join identity.
 * CreateCustomJoinRuleParameters builds that identity, fills the available beam types and saved
 * configurations, binds the document to each item's type definitions, prepares a preview, and
 * wraps the connection in one rule parameter. UpdateCustomJoinParameters later refreshes each
 * item's type info from the document. CustomKingVmBase reuses all of this for king studs, with a
 * side-specific display name.
 */
using System.Linq;
using System.Xml.Serialization;
using MideLia.CollectionExtensions;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.FramingExtensions4D.FramingJoins;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Revit.WPFStyles.EventsHandlers.WeakAction;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public partial class CustomJoinVmBase : RuleParameterProviderBase
    {
        protected readonly Document _doc;
        /// <summary>
        /// The join being edited. CreateCustomJoinRuleParameters fills its UI data, and
        /// UpdateCustomJoinParameters refreshes its definition items.
        /// </summary>
        protected readonly CustomConnectionBase ddl;
        private readonly TypesFilter _typesFilter;
        private readonly CustomJoinDrawDirection _drawDirection;
        private readonly bool _extendEndsEnabled;
        private readonly FrameOpeningType _openingType;
        private bool _isJoinedBottomTrimmerWindowWindow;

        /// <summary>
        /// Instance configurations always get the select placeholder; type configurations get it
        /// only when the definition already has items.
        /// </summary>
        private readonly bool _isInstanceConfiguration = true;

        [XmlIgnore]
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        protected ObservableCollectionEx<RuleParameterExtended> _ruleParameters =
            new ObservableCollectionEx<RuleParameterExtended>();

        protected WallJoinType _connectionType = WallJoinType.F;

        public CustomJoinVmBase(CustomConnectionBase customConnection, bool extendEndsEnabled, StudType studType, bool isInstanceConfiguration,
            TypesFilter typesFilter, Document doc, bool isLeft, FrameOpeningType openingType = FrameOpeningType.StandardOpening,
            WallJoinType connectionType = WallJoinType.F, bool isJoinedBottomTrimmerWindowWindow = false)
        {
            _isJoinedBottomTrimmerWindowWindow = isJoinedBottomTrimmerWindowWindow;
            _extendEndsEnabled = extendEndsEnabled;
            _doc = doc;
            _typesFilter = typesFilter;
            _isInstanceConfiguration = isInstanceConfiguration;
            ddl = customConnection;
            TAG = "CustomHeaderSill";
            StudsType = studType;
            // Left draws left to right and right draws right to left; the direction becomes part
            // of the join identity.
            _drawDirection = isLeft ? CustomJoinDrawDirection.LeftToRight : CustomJoinDrawDirection.RightToLeft;
            _openingType = openingType;
            _connectionType = connectionType;
        }


        /// <summary>
        /// The whole build sits in one try block, so a failure at any step stops it and no rule
        /// parameter is added for the join.
        /// </summary>
        public virtual void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct,
            StructuralMaterialType mt, bool isReadOnly = true)
        {
            try
            {
                RuleParameterExtended typesKeyValue = new RuleParameterExtended();
                // This parameter exists only to collect the beam types as key-value pairs for
                // AllAvailableTypes.
                DefaultSettingsUtilities.FillBeamTypes(_doc, _typesFilter, beamCache, mt, typesKeyValue,
                    GLOBAL_STATE.GetFamilyFilter(_doc, ct), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct),
                    false);
                // The same identity object is given to the UI data, the definition and the
                // preview, and is used to look up the saved connections.
                var identity = new CustomJoinTypeIdentity(StudsType, _drawDirection, _extendEndsEnabled, _openingType, _isJoinedBottomTrimmerWindowWindow){ConnectionType = _connectionType};


                
                ddl.UiData.Identity = identity;
                ddl.Definition.Identity = identity;
                ddl.UiData.AllAvailableTypes = typesKeyValue.KeyValues;

                // == INSERT DUMMY SELECTION PREFIX ==
                if (_isInstanceConfiguration || (!_isInstanceConfiguration && ddl.Definition.Items.Count > 0))
                {
                    // Placeholder entry built from the current definition, marked with GUID -1 and
                    // inserted at position 0 so the list starts with the select prompt.
                    var dummy = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(ddl.Definition, ddl.Definition, ddl.UiData.AllAvailableTypes);
                    dummy.ConfigurationName = Ac.Mui.Localization.GetString("listItemSelect", "-- Select --");
                    dummy.GUID = "-1";
                    dummy.IsConfigurationTypesValid = true;
                    ddl.UiData.AllAvailableConfigurations.Insert(0, dummy);
                }
                // Then the setups saved for the identity (in the custom joined studs window).
                ddl.UiData.AllAvailableConfigurations.AddRange(CustomJoinVmRepository.GetConnections(identity, ddl.Definition));

                // The document is set on each item's own type definition, and on its join item's
                // type definition where one exists.
                ddl.Definition.Items.ForEachExt(x => x.TypeDefinition._doc = _doc);
                ddl.Definition.Items.Where(x => x.JoinItemDefinition?.TypeDefinition != null).ForEachExt(x => x.JoinItemDefinition.TypeDefinition._doc = _doc);
                ddl.UiData.PreviewData =
                    new CustomJoinVm()
                    {
                        Items =
                            new ObservableCollectionEx<ItemInJoinVm>(ddl.Definition.Items.Select(x => x.JoinItemDefinition)),
                        Identity=identity
                        
                    };


                // Lets the definition notify the UI that the configuration list changed by raising
                // a property change for AllAvailableConfigurations.
                ddl.Definition.RaiseConfigurationListChangedEvent = new WeakAction(
                    () =>
            {
                ddl.UiData.OnPropertyChanged(nameof(ddl.UiData.AllAvailableConfigurations));}
                , false);


                var ruleParameterExtendedCustomJoin = new RuleParameterExtended
                {
                    Name = "customJoinRuleParameter",
                    ValueObject = ddl
                };
                RuleParameters.Add(ruleParameterExtendedCustomJoin);
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Refreshes type info for each item from the document and copies DepthByLayer into its
        /// type definitions. An exception stops the loop, so later items stay unrefreshed.
        /// </summary>
        public virtual void UpdateCustomJoinParameters()
        {
            try
            {
                foreach (var customJoinItemWithType in ddl.Definition.Items)
                {
                    customJoinItemWithType.TypeDefinition.UpdateTypeInfo(_doc);
                    customJoinItemWithType.TypeDefinition.IsDepthDefinedByExternalSources = customJoinItemWithType.JoinItemDefinition.DepthByLayer;
                    if (customJoinItemWithType.JoinItemDefinition?.TypeDefinition != null)
                    {
                        customJoinItemWithType.JoinItemDefinition.TypeDefinition.UpdateTypeInfo(_doc);
                        customJoinItemWithType.JoinItemDefinition.TypeDefinition.IsDepthDefinedByExternalSources = customJoinItemWithType.JoinItemDefinition.DepthByLayer;
                    }
                }
            }
            catch
            {
                // ignored
            }
        }


        public void EnableCustomJoinChanged(bool enable)
        {
            
        }
    }

    /// <summary>
    /// King stud variant, fixed to a standard opening and join type F. It is named "Custom " plus
    /// the localized king tab name, followed by Left or Right.
    /// </summary>
    public class CustomKingVmBase : CustomJoinVmBase
    {
        public CustomKingVmBase(CustomConnectionBase customConnection, bool extendEndsEnabed, StudType studType,
            bool isInstanceConfiguration,
            TypesFilter typesFilter, Document doc, bool isLeft)
            : base(customConnection, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, isLeft,
                FrameOpeningType.StandardOpening, WallJoinType.F)
        {
            DisplayName = "Custom ";
            GroupName = "King";
            DisplayName = DisplayName + FramingLocalizationUtils.GetString("globalCaptionKingTabName");

            if (isLeft)
            {
                DisplayName = DisplayName + " Left";
            }
            else
            {
                DisplayName = DisplayName + " Right";
            }
        }


    }
}
