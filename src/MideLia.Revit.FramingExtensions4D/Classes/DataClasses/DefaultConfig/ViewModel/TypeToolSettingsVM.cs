/*
 * Shows each read-write double property of ToolsSettings as a length row and writes edited rows
 * back by reflection. The constructor and UpdateFromRuleParameters both walk the same
 * LengthProperties list, so a row name built from a property name in one method matches in the
 * other. A double property added to ToolsSettings therefore gets a row with no further code, with
 * its caption looked up as "globalCaption" plus the name and the bare name as fallback.
 */
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The tab of the tool sizes of the type configuration: one length row for each length of the
    /// tool settings (coping distance, minimal trimmer lengths, ...), named "rule" + the setting,
    /// in the document's units. UpdateFromRuleParameters writes the rows back.
    /// </summary>
    public class TypeToolSettingsVM : RuleParameterProviderBase
    {
        private readonly ToolsSettings _settings;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public TypeToolSettingsVM(ToolsSettings settings, Document doc)
        {
            _settings = settings;
            GroupName = "TypeToolsSettings";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionTypeToolSettings", "Tool sizes");
            // The casts to double here and in UpdateFromRuleParameters hold only because
            // LengthProperties keeps just double properties.
            foreach (var property in LengthProperties())
            {
                _ruleParameters.Add(new RuleParameterExtended(doc, "rule" + property.Name,
                    FramingLocalizationUtils.GetString("globalCaption" + property.Name, property.Name), UnitType.UT_Length,
                    (double)property.GetValue(_settings), "", true, false, GroupName));
            }
        }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set { _ruleParameters = value; OnPropertyChanged(); }
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            foreach (var property in LengthProperties())
            {
                // The property's current value is passed along, so a row that is missing keeps the
                // setting unchanged.
                property.SetValue(_settings, _ruleParameters.UpdateDoubleLength("rule" + property.Name, doc, (double)property.GetValue(_settings)));
            }
        }

        private static System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> LengthProperties()
        {
            // Properties of other types, such as int or bool, get no row, and read-only or
            // write-only ones are skipped because the class both reads and writes each value.
            return typeof(ToolsSettings).GetProperties().Where(x => x.CanRead && x.CanWrite && x.PropertyType == typeof(double));
        }
    }
}
