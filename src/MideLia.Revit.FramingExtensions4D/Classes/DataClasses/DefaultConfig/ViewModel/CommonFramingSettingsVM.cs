using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The common tab of a frame configuration: the material and the member type shared by all
    /// framing elements (rows named "CommonTypeInfoBase" + key), and "use for all", which copies
    /// these values into the type rows of the other tabs and locks them there. The rows are built
    /// from the common framing settings and written back to them by UpdateFromRuleParameters.
    /// </summary>
    public class CommonFramingSettingsVM : RuleParameterProviderBase
    {
        public const string CommonGroupName = "CommonTypeInfoBase";
        public const string UseForAllRuleName = "useForAll_Rule";
        public const string MaterialKey = "ruleMaterial";

        /// <summary>
        /// The type row keys that "use for all" copies; the depth-by-core key can be copied alone.
        /// </summary>
        private static readonly string[] CopiedKeys =
        {
            BeamTypeRuleUtils.BeamTypeKey, BeamTypeRuleUtils.WidthKey, BeamTypeRuleUtils.DepthKey,
            NoggingTypeRules.DepthByCoreKey, "ruleRotate180"
        };

        private readonly CommonFramingSettings _settings;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public CommonFramingSettingsVM(CommonFramingSettings settings)
        {
            _settings = settings;
            _settings.GroupName = CommonGroupName;
            GroupName = CommonGroupName;
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionCommonSettings", "Common settings");
        }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set { _ruleParameters = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Builds the rows: use for all, the material and the shared type rows.
        /// </summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, TypesFilter typesFilter)
        {
            var rules = new ObservableCollectionEx<RuleParameterExtended>();
            rules.Add(RuleParameterExtended.CreateBooleanParameter(UseForAllRuleName,
                FramingLocalizationUtils.GetString("globalCaptionUseForAllFramingElements", "Use for all framing elements"),
                _settings.UseForAllFramingElements));

            var mt = _settings.MaterialClass != 0 ? (StructuralMaterialType)_settings.MaterialClass : _settings.STR_TYPE;
            var material = new RuleParameterExtended
            {
                Name = CommonGroupName + MaterialKey,
                Group = CommonGroupName,
                Caption = FramingLocalizationUtils.GetString("globalCaptionMaterial", "Material"),
                ValueString = Enum.GetName(typeof(StructuralMaterialType), mt)
            };
            foreach (StructuralMaterialType value in Enum.GetValues(typeof(StructuralMaterialType)))
            {
                material.AddKeyValue(Enum.GetName(typeof(StructuralMaterialType), value), value.ToString(), "");
            }
            material.SetDataType(typeof(string));
            rules.Add(material);

            NoggingTypeRules.Add(rules, _settings, doc, beamCache, typesFilter, _settings.ConfigType, mt, "  ", false);
            RuleParameters = rules;
        }

        /// <summary>
        /// Writes the rows back to the common framing settings; missing rows keep their value.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            _settings.UseForAllFramingElements = _ruleParameters.UpdateBoolean(UseForAllRuleName, _settings.UseForAllFramingElements);
            var mt = _ruleParameters.UpdateEnum(CommonGroupName + MaterialKey, (StructuralMaterialType)_settings.MaterialClass);
            _settings.MaterialClass = (int)mt;
            NoggingTypeRules.Read(_ruleParameters, _settings, doc);
        }

        /// <summary>
        /// With copyValues the common type values go into the target's rows (named s + key, or,
        /// for plates, every row ending with the key) and those rows become read-only; with
        /// onlyDepthByCore only the depth-by-core row is. With neither, the rows are editable
        /// again.
        /// </summary>
        public void SetForAll(bool isPlate, ObservableCollectionEx<RuleParameterExtended> ruleParameters, string s, bool copyValues,
            bool onlyDepthByCore)
        {
            if (ruleParameters == null)
            {
                return;
            }
            var lockRows = copyValues || onlyDepthByCore;
            foreach (var key in CopiedKeys)
            {
                var copyThis = copyValues || (onlyDepthByCore && key == NoggingTypeRules.DepthByCoreKey);
                foreach (var target in FindTargets(isPlate, ruleParameters, s, key))
                {
                    if (copyThis)
                    {
                        CopyValue(key, target);
                    }
                    target.ReadOnly = lockRows && copyThis;
                }
            }
        }

        /// <summary>
        /// Copies the changed common row named (its key, e.g. "ruleWidth") into the target's rows.
        /// </summary>
        public void CopyValuesSetChanged(bool isPlate, ObservableCollectionEx<RuleParameterExtended> ruleParameters, string s, string name)
        {
            if (ruleParameters == null)
            {
                return;
            }
            foreach (var target in FindTargets(isPlate, ruleParameters, s, name))
            {
                CopyValue(name, target);
            }
        }

        private static IEnumerable<RuleParameterExtended> FindTargets(bool isPlate, ObservableCollectionEx<RuleParameterExtended> ruleParameters,
            string s, string key)
        {
            if (isPlate)
            {
                return ruleParameters.Where(x => x.Name != null && x.Name.EndsWith(key)).ToList();
            }
            var target = ruleParameters.FindParameter(s + key);
            return target == null ? Enumerable.Empty<RuleParameterExtended>() : new[] { target };
        }

        private void CopyValue(string key, RuleParameterExtended target)
        {
            var source = _ruleParameters.FindParameter(CommonGroupName + key);
            if (source == null || ReferenceEquals(source, target))
            {
                return;
            }
            if (key == BeamTypeRuleUtils.BeamTypeKey && source.KeyValues != null
                && target.KeyValues.All(x => x.Key != source.ValueString))
            {
                var item = source.KeyValues.FirstOrDefault(x => x.Key == source.ValueString);
                if (item != null)
                {
                    target.AddKeyValue(item.Key, item.Value);
                }
            }
            target.ValueString = source.ValueString;
        }
    }
}
