using System;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.WPFStyles.EventsHandlers;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Beams
{
    /// <summary>
    /// A configuration tab that edits member types: it keeps the document, the type cache and the
    /// layer configuration type, and builds the type, width, depth, rotation and depth-by-core
    /// rows of a type. Type rows are named GroupName + name (in group GroupName), so
    /// SerializedType.UpdateFromRuleParameters reads them back.
    /// </summary>
    public class ComponentWithTypeVM : RuleParameterProviderBase
    {
        protected readonly TypesFilter _typesFilter;
        protected Document doc;
        protected ConfigurationType ct;
        protected BeamTypesCahce GlobalBeams;
        protected ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public ComponentWithTypeVM(TypesFilter typesFilter)
        {
            _typesFilter = typesFilter;
        }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set { _ruleParameters = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Put before captions so the rows look nested under their group.
        /// </summary>
        public string GroupIdent { get; set; } = "  ";

        /// <summary>
        /// The document the numbered (per block) type rows are read in; their lengths are in its
        /// units.
        /// </summary>
        protected Document CustomNamesV => doc;

        public Document Document => doc;

        public ConfigurationType ConfigurationType => ct;

        /// <summary>
        /// Takes the document, the type cache (the global one, or one filled from the document,
        /// when none is given) and the configuration type, and starts an empty rule list whose
        /// changes go to PropertyChangedMy.
        /// </summary>
        public void Init(Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {
            this.doc = doc;
            this.ct = ct;
            GlobalBeams = beamCache ?? GLOBAL_SETTINGS.GlobalBeamsCache ?? DefaultSettingsUtilities.InitMaterialClassTypes(doc, true, true);
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(
                    (PropertyChangedEventHandler)PropertyChangedMy,
                    h => _ruleParameters.PropertyChanged -= h));
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }
        }

        /// <summary>
        /// Called for every change of a row; the base keeps width and depth in step with the type.
        /// </summary>
        public virtual void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            BeamTypePropertyChanged(sender, e);
        }

        protected void BeamTypePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BeamTypePropertyChanged(sender, e, _ruleParameters);
        }

        /// <summary>
        /// When a type row changes, its width and depth rows in parameters take the type's size.
        /// </summary>
        protected void BeamTypePropertyChanged(object sender, PropertyChangedEventArgs e,
            ObservableCollectionEx<RuleParameterExtended> parameters)
        {
            try
            {
                if (BeamTypeRuleUtils.IsBeamTypeValueChange(sender, e, out var typeRule))
                {
                    BeamTypeRuleUtils.UpdateDimensionsFromType(doc, typeRule, parameters);
                }
            }
            catch
            {
                // A type that can't be read leaves the size rows as they are.
            }
        }

        /// <summary>
        /// A blank label row, used to space blocks of rows.
        /// </summary>
        protected void AddEmptyRule()
        {
            var emptyRule = new RuleParameterExtended
            {
                Name = GroupName + "ruleEmpty",
                Group = GroupName,
                Caption = "",
                ValueString = "  "
            };
            emptyRule.SetDataType(typeof(System.Windows.Controls.Label));
            _ruleParameters.Add(emptyRule);
        }

        /// <summary>
        /// Adds the type choice row GroupName + name for the type (value: its UniqueId), listing
        /// the types of the material that fit the configuration type. Returns the row (also given
        /// out as rule).
        /// </summary>
        protected RuleParameterExtended AddBeamTypeRule(string name, string caption, SerializedType type, string num,
            StructuralMaterialType mt, out RuleParameterExtended rule, TypesFilter typesFilter)
        {
            rule = new RuleParameterExtended
            {
                Name = GroupName + name,
                Group = GroupName,
                Caption = GroupIdent + caption + (string.IsNullOrEmpty(num) ? "" : " " + num),
                ValueString = type?.TypeUID ?? DefaultSettingsUtilities.NoneKey
            };
            rule.SetDataType(typeof(string));
            DefaultSettingsUtilities.FillBeamTypes(doc, typesFilter ?? _typesFilter, GlobalBeams, mt, rule,
                GLOBAL_STATE.GetFamilyFilter(doc, ct), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct));

            // A type that is not in the project any more is still listed, so the row shows it.
            if (type != null && !string.IsNullOrEmpty(type.TypeUID) && rule.KeyValues.All(x => x.Key != type.TypeUID))
            {
                rule.AddKeyValue(type.TypeUID, type.FamilyAndTypeName);
            }
            _ruleParameters.Add(rule);
            return rule;
        }

        /// <summary>
        /// The type chosen in the row; a type whose size is not stored yet takes the chosen
        /// type's size.
        /// </summary>
        protected FamilySymbol FillTypeDimensions(SerializedType type, RuleParameterExtended typeRule)
        {
            var symbol = BeamTypeRuleUtils.GetSymbol(doc, typeRule);
            if (symbol != null && type != null)
            {
                if (type.Width <= 0)
                {
                    type.Width = FramingBeamUtils.GetB(symbol);
                }
                if (type.Depth <= 0)
                {
                    type.Depth = FramingBeamUtils.GetH(symbol);
                }
            }
            return symbol;
        }

        protected RuleParameterExtended AddBeamWidthRule(SerializedType type, string name, string caption, UnitType unitType)
        {
            return AddLengthRule(GroupName + name, caption, unitType, type?.Width ?? 0);
        }

        protected RuleParameterExtended AddBeamDepthRule(SerializedType type, string name, string caption, UnitType unitType)
        {
            return AddLengthRule(GroupName + name, caption, unitType, type?.Depth ?? 0);
        }

        /// <summary>
        /// The turn by 180 degrees of layer index; shown where the material allows turning.
        /// </summary>
        protected RuleParameterExtended AddBeamRotateRule(int index, string caption, SerializedType type, StructuralMaterialType mt)
        {
            var rule = RuleParameterExtended.CreateBooleanParameter("ruleRotate180SerializedItem" + index,
                GroupIdent + caption, type?.Rotate180 ?? false,
                GLOBAL_SETTINGS.IsRotate180Visible() || mt == StructuralMaterialType.Steel);
            rule.Group = GroupName;
            _ruleParameters.Add(rule);
            return rule;
        }

        /// <summary>
        /// Whether the depth of layer index is the width of the framed layer (wood only).
        /// </summary>
        protected RuleParameterExtended AddDepthByCoreRule(SerializedType type, int index)
        {
            var byCore = (type as SerializedTypeByDepth)?.IsDepthDefinedByExternalSources ?? false;
            var rule = RuleParameterExtended.CreateBooleanParameter(GroupName + "ruleDepthByCore" + index,
                GroupIdent + FramingLocalizationUtils.GetString("globalCaptionDepthByCore", "Depth by core"), byCore,
                GLOBAL_STATE.IsWoodTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE);
            rule.Group = GroupName;
            _ruleParameters.Add(rule);
            return rule;
        }

        private RuleParameterExtended AddLengthRule(string name, string caption, UnitType unitType, double value)
        {
            var rule = new RuleParameterExtended(doc, name, GroupIdent + caption, unitType, value, "", true, false, GroupName);
            rule.ValidationCallback = Validator.ValidateDoubleValuePossitive;
            _ruleParameters.Add(rule);
            return rule;
        }
    }
}
