/*
 * Holds five naming rules that turn a Revit Element into several text labels, and supplies
 * factories that build preset sets of those rules. Each Generate method hands the element to one
 * rule's GenerateName and falls back to an empty string when that rule or the element is missing.
 * The factories fill each rule's RuleItems collection first, then derive Rules from it, then
 * attach a TextPositionRule, so every rule they build has all three set. The second class filters
 * an enumeration down to the members not named Left or Right and pairs each with a localized
 * description.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Ac.Mui;
using Autodesk.Revit.DB;
using System;
using MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Serializable with XmlSerializer: the three identity strings are written as attributes, and
    /// the five rule properties, having no attribute, are written as child elements.
    /// </summary>
    public class CNCMarkingRule
    {
        /// <summary>
        /// The factories set this to fixed English text, while DisplayName gives the localized form
        /// from NameMLCode.
        /// </summary>
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string NameMLCode { get; set; }

        /// <summary>
        /// Recomputed on every read by looking NameMLCode up through Localization.GetString;
        /// XmlIgnore keeps it out of serialization, so NameMLCode is the one stored source for the
        /// caption.
        /// </summary>
        [XmlIgnore]
        public string DisplayName => Localization.GetString(NameMLCode);

        /// <summary>
        /// Each factory assigns a fixed string here, so two calls to the same factory yield rule
        /// sets with equal Guid values.
        /// </summary>
        [XmlAttribute]
        public string Guid { get; set; }

        /// <summary>
        /// Typed as NamingRuleCommon, unlike the other four rules, and read only by
        /// GenerateElementName.
        /// </summary>
        public NamingRuleCommon CommonNamingRule { get; set; }
                                    
        public NamingRule MarkNamingRule { get; set; }                      
        
        public NamingRule PositionNamingRule { get; set; }

        public NamingRule ModuleMarkNamingRule { get; set; }
        
        /// <summary>
        /// CreateDefaultAnnotationConfiguration, the CLT panel preset and the wooden details preset
        /// leave this null, in which case GenerateAnnotation returns an empty string.
        /// </summary>
        public NamingRule AnnotationNamingRule { get; set; }
        
        /// <summary>
        /// Checking both the rule and the element means that a rule set read from XML without this
        /// rule, or a null element, gives an empty string rather than an exception; the four
        /// methods below follow the same pattern, each with its own rule.
        /// </summary>
        public string GenerateElementName(Element element)
        {
            return CommonNamingRule != null && element != null ? CommonNamingRule.GenerateName(element) : "";
        }

        public string GenerateMarkName(Element element)
        {
            return MarkNamingRule != null && element != null ? MarkNamingRule.GenerateName(element) : "";
        }

        public string GeneratePositionkName(Element element)
        {
            return PositionNamingRule != null && element != null ? PositionNamingRule.GenerateName(element) : "";
        }

        public string GenerateModuleMarkName(Element element)
        {
            return ModuleMarkNamingRule != null && element != null ? ModuleMarkNamingRule.GenerateName(element) : "";
        }

        /// <summary>
        /// Returns an empty string whenever AnnotationNamingRule is null, which is the case for
        /// three of the five presets below.
        /// </summary>
        public string GenerateAnnotation(Element element)
        {
            return AnnotationNamingRule != null && element != null ? AnnotationNamingRule.GenerateName(element) : "";
        }

        /// <summary>
        /// Builds a complete rule set from new objects on every call, so callers can edit the
        /// result without touching any other configuration.
        /// </summary>
        public static CNCMarkingRule CreateDefaultPlatesNamigConfiguration()
        {
            var result = new CNCMarkingRule();

            result.Guid        = "E4534AE5-CEF6-4702-91F6-BAE880285610";
            result.NameMLCode  = "globalCaptionPlates";
            result.Name        = "Plates";

            result.CommonNamingRule                                = new NamingRuleCommon();
            // Two items in order: a part number carrying Suffix "_", then a part name with no
            // suffix.
            result.CommonNamingRule.RuleItems                      = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNumberNI() { Suffix = "_" },
                                                                                                                                                           new CNCPartNameNI() });
            // Rules gets a new list made from RuleItems by ToList at this moment, so items added
            // to RuleItems afterwards do not appear in Rules unless it is rebuilt the same way.
            result.CommonNamingRule.Rules                          = result.CommonNamingRule.RuleItems.Cast<object>().ToList();
            result.CommonNamingRule.TextPositioningRule            = new TextPositionRule();

            result.MarkNamingRule                                  = new NamingRule();
            // The same two item types as the common rule but in reverse order, with the "_" suffix
            // now on the part name and none on the part number.
            result.MarkNamingRule.RuleItems                        = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNameNI() { Suffix = "_" },
                                                                                                                                                           new CNCPartNumberNI()});
            result.MarkNamingRule.Rules                            = result.MarkNamingRule.RuleItems.Cast<object>().ToList();
            result.MarkNamingRule.TextPositioningRule              = new TextPositionRule();
            
            result.ModuleMarkNamingRule                            = new NamingRule();
            // Same single item and default positioning that CreateDefaultModuleMarkingRules
            // builds, written out inline here.
            result.ModuleMarkNamingRule.RuleItems                   = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new FmModuleMarkNI() });            
            result.ModuleMarkNamingRule.Rules                       = result.ModuleMarkNamingRule.RuleItems.Cast<object>().ToList();
            result.ModuleMarkNamingRule.TextPositioningRule         = new TextPositionRule();

            result.PositionNamingRule                              = new NamingRule();
            result.PositionNamingRule.RuleItems                    = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNumberNI() });
            result.PositionNamingRule.Rules                        = result.PositionNamingRule.RuleItems.Cast<object>().ToList();
            result.PositionNamingRule.TextPositioningRule          = new TextPositionRule();
            // Only the position rule and the annotation rule set the font to VerySmall; the other
            // rules keep whatever font size a new TextPositionRule has.
            result.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            // Plates and studs are the only presets that set an annotation rule, and both get one
            // with no items.
            result.AnnotationNamingRule                            = CreateDefaultAnnotationRules();
            
            return result;
        }

        /// <summary>
        /// Same item layout as the plates preset; the identity strings differ, and the module mark
        /// rule comes from CreateDefaultModuleMarkingRules instead of being built inline.
        /// </summary>
        public static CNCMarkingRule CreateDefaultStudsNamigConfiguration()
        {
            var result = new CNCMarkingRule();

            result.Guid = "BC87CDD1-6AFD-4021-88CC-0558E51C8E68";
            result.NameMLCode      = "globalCaptionStuds";
            result.Name            = "Studs";

            result.CommonNamingRule                                = new NamingRuleCommon();
            result.CommonNamingRule.RuleItems                      = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNumberNI() { Suffix = "_" },
                                                                                                                                                           new CNCPartNameNI() });
            result.CommonNamingRule.Rules                          = result.CommonNamingRule.RuleItems.Cast<object>().ToList();
            result.CommonNamingRule.TextPositioningRule            = new TextPositionRule();

            result.MarkNamingRule                                  = new NamingRule();
            result.MarkNamingRule.RuleItems                        = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNameNI() { Suffix = "_" },
                                                                                                                                                           new CNCPartNumberNI() });
            result.MarkNamingRule.Rules                            = result.MarkNamingRule.RuleItems.Cast<object>().ToList();
            result.MarkNamingRule.TextPositioningRule              = new TextPositionRule();

            // A fresh NamingRule per call, so this preset's module mark rule is not shared with
            // any other preset.
            result.ModuleMarkNamingRule                            = CreateDefaultModuleMarkingRules();
            
            result.PositionNamingRule                              = new NamingRule();
            result.PositionNamingRule.RuleItems                    = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNumberNI() });
            result.PositionNamingRule.Rules                        = result.PositionNamingRule.RuleItems.Cast<object>().ToList();
            result.PositionNamingRule.TextPositioningRule          = new TextPositionRule();
            result.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            result.AnnotationNamingRule = CreateDefaultAnnotationRules();

            return result;
        }

        /// <summary>
        /// The caller supplies the localization code and name, but the Guid stays the same whatever
        /// names are passed, so every result of this factory carries one identical Guid;
        /// AnnotationNamingRule is not set.
        /// </summary>
        public static CNCMarkingRule CreateDefaultAnnotationConfiguration(string rulesNameMlCode, string rulesName)
        {
            var result = new CNCMarkingRule();

            result.Guid = "824B4EC4-6BDA-47CF-8C56-761D798A988E";
            result.NameMLCode = rulesNameMlCode;
            result.Name = rulesName;

            result.CommonNamingRule = new NamingRuleCommon();
            result.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNumberNI() { Suffix = "_" },
                                                                                                                                                           new CNCPartNameNI() });
            result.CommonNamingRule.Rules = result.CommonNamingRule.RuleItems.Cast<object>().ToList();
            result.CommonNamingRule.TextPositioningRule = new TextPositionRule();

            result.MarkNamingRule = new NamingRule();
            result.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNameNI() { Suffix = "_" },
                                                                                                                                                           new CNCPartNumberNI() });
            result.MarkNamingRule.Rules = result.MarkNamingRule.RuleItems.Cast<object>().ToList();
            result.MarkNamingRule.TextPositioningRule = new TextPositionRule();

            result.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();

            result.PositionNamingRule = new NamingRule();
            result.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNumberNI() });
            result.PositionNamingRule.Rules = result.PositionNamingRule.RuleItems.Cast<object>().ToList();
            result.PositionNamingRule.TextPositioningRule = new TextPositionRule();
            result.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;
            
            return result;
        }

        /// <summary>
        /// Builds the same four rules as the studs preset under its own Guid, localization code and
        /// name, and sets no annotation rule.
        /// </summary>
        public static CNCMarkingRule CreateDefaultCltPanelsNamigConfiguration()
        {
            var result = new CNCMarkingRule();

            result.Guid = "D2CD9EAF-D58A-4E70-9C4C-F3C14693397E";
            result.NameMLCode = "globalCaptionCltPanels";
            result.Name = "CLT Panels";

            result.CommonNamingRule = new NamingRuleCommon();
            result.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNumberNI() { Suffix = "_" },
                                                                                                                                                           new CNCPartNameNI() });
            result.CommonNamingRule.Rules = result.CommonNamingRule.RuleItems.Cast<object>().ToList();
            result.CommonNamingRule.TextPositioningRule = new TextPositionRule();

            result.MarkNamingRule = new NamingRule();
            result.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNameNI() { Suffix = "_" },
                                                                                                                                                           new CNCPartNumberNI() });
            result.MarkNamingRule.Rules = result.MarkNamingRule.RuleItems.Cast<object>().ToList();
            result.MarkNamingRule.TextPositioningRule = new TextPositionRule();
            
            result.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();

            result.PositionNamingRule = new NamingRule();
            result.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNumberNI() });
            result.PositionNamingRule.Rules = result.PositionNamingRule.RuleItems.Cast<object>().ToList();
            result.PositionNamingRule.TextPositioningRule = new TextPositionRule();
            result.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            return result;
        }

        /// <summary>
        /// Same shape as the CLT panel preset: four rules set, AnnotationNamingRule left null.
        /// </summary>
        public static CNCMarkingRule CreateDefaultWoodenDetailsNamigConfiguration()
        {
            var result = new CNCMarkingRule();

            result.Guid = "37F3D3CB-4527-4E25-957B-E880FC0FC505";
            result.NameMLCode = "globalCaptionWoodenDetails";
            result.Name = "Wooden Details";

            result.CommonNamingRule = new NamingRuleCommon();
            result.CommonNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNumberNI() { Suffix = "_" },
                                                                                                                                                           new CNCPartNameNI() });
            result.CommonNamingRule.Rules = result.CommonNamingRule.RuleItems.Cast<object>().ToList();
            result.CommonNamingRule.TextPositioningRule = new TextPositionRule();

            result.MarkNamingRule = new NamingRule();
            result.MarkNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNameNI() { Suffix = "_" },
                                                                                                                                                           new CNCPartNumberNI() });
            result.MarkNamingRule.Rules = result.MarkNamingRule.RuleItems.Cast<object>().ToList();
            result.MarkNamingRule.TextPositioningRule = new TextPositionRule();

            result.ModuleMarkNamingRule = CreateDefaultModuleMarkingRules();
            
            result.PositionNamingRule = new NamingRule();
            result.PositionNamingRule.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new CNCPartNumberNI() });
            result.PositionNamingRule.Rules = result.PositionNamingRule.RuleItems.Cast<object>().ToList();
            result.PositionNamingRule.TextPositioningRule = new TextPositionRule();
            result.PositionNamingRule.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            return result;
        }

        /// <summary>
        /// Called by four presets; each call returns a new NamingRule holding a single module mark
        /// item with default text positioning.
        /// </summary>
        public static NamingRule CreateDefaultModuleMarkingRules()
        {
            var result                         = new NamingRule();
            result.RuleItems                   = new TrulyObservableCollection<INamingItem>(new List<INamingItem>() { new FmModuleMarkNI() });
            result.Rules                       = result.RuleItems.Cast<object>().ToList();
            result.TextPositioningRule         = new TextPositionRule();

            return result;
        }

        
        /// <summary>
        /// Gives annotations the same VerySmall font size as the position rule, and no items for
        /// callers to extend.
        /// </summary>
        public static NamingRule CreateDefaultAnnotationRules()
        {
            var result = new NamingRule();
            // An empty item collection, so the Rules list derived from it on the next line is
            // empty too.
            result.RuleItems = new TrulyObservableCollection<INamingItem>(new List<INamingItem>());
            result.Rules = result.RuleItems.Cast<object>().ToList();
            result.TextPositioningRule = new TextPositionRule();
            result.TextPositioningRule.TextFontSize = FontSizeEnumerationType.VerySmall;

            return result;
        }
    }

    /// <summary>
    /// The base constructor receives the enumeration type, which ProvideValue later reads back
    /// through EnumType.
    /// </summary>
    public class LauoutPositionMarking : MultilangEnumerationExtension
    {
        public LauoutPositionMarking(Type enumType) : base(enumType)
        {
        }

        /// <summary>
        /// Returns an array of EnumerationMember objects rather than a single value, one per enum
        /// member that passes the filter.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            Array enumValues = Enum.GetValues(EnumType);
            // Members are matched by name text, not by value, so Left and Right are dropped from
            // any enumeration that has members with those names; for an enum with Top, Left and
            // Right, only Top is returned. Order follows Enum.GetValues, which sorts by underlying
            // value.
            return (from object enumValue in enumValues
                    where enumValue.ToString() != LayoutMarkingSideEnum.Left.ToString() 
                    && enumValue.ToString() != LayoutMarkingSideEnum.Right.ToString() 
                    select new EnumerationMember { Value = enumValue, Description = GetMultilanguageString(enumValue) }).ToArray();
        }
    }


}
