using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// The tab of the tool switches a frame is made with: one check row for each on/off option of
    /// the tool settings (Base), named "rule" + the option. UpdateFromRuleParameters writes the
    /// rows back to Base; an option left undecided (null) stays so until its row is changed.
    /// </summary>
    public class InstanceToolSettingsVM : RuleParameterProviderBase
    {
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public InstanceToolSettingsVM(ToolsSettings settings)
        {
            Base = settings;
            GroupName = "ToolsSettings";
            DisplayName = FramingLocalizationUtils.GetString("globalCaptionToolSettings", "Tool settings");
            foreach (var property in SwitchProperties())
            {
                var value = property.GetValue(Base) as bool?;
                var rule = RuleParameterExtended.CreateBooleanParameter("rule" + property.Name,
                    FramingLocalizationUtils.GetString("globalCaption" + property.Name, property.Name), value == true);
                rule.Group = GroupName;
                _ruleParameters.Add(rule);
            }
        }

        /// <summary>
        /// The tool settings the rows edit.
        /// </summary>
        public ToolsSettings Base { get; }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set { _ruleParameters = value; OnPropertyChanged(); }
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            foreach (var property in SwitchProperties())
            {
                var current = property.GetValue(Base) as bool?;
                var value = _ruleParameters.UpdateBoolean("rule" + property.Name, current == true);
                if (current.HasValue || value)
                {
                    property.SetValue(Base, value);
                }
            }
        }

        private static System.Collections.Generic.IEnumerable<System.Reflection.PropertyInfo> SwitchProperties()
        {
            return typeof(ToolsSettings).GetProperties()
                .Where(x => x.CanRead && x.CanWrite && (x.PropertyType == typeof(bool) || x.PropertyType == typeof(bool?)));
        }
    }
}
