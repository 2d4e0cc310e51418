/*
 * Filters a fixed list of configuration names by the text in a single rule row. The constructor
 * seeds the row with the starting text and runs Update. Each later Update reads the row back and
 * recomputes VisibleConfigurations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.Configuration.ConfigurationFilters
{
    /// <summary>
    /// The filter of the frame configuration list: a text row; Update reads it and keeps the
    /// configuration names containing the text (case ignored) in VisibleConfigurations.
    /// </summary>
    public class FrameConfigurationsFilterVm : RuleParameterProviderBase
    {
        public const string FilterTextRuleName = "ruleConfigurationNameFilter";

        private readonly List<string> _configurationNames;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public FrameConfigurationsFilterVm(IEnumerable<string> configurationNames, string filterText)
        {
            // The names are copied into a new list once, so later changes to the source sequence
            // do not reach the filter.
            _configurationNames = configurationNames.ToList();
            // A null starting text becomes empty, which matches every non-null name because
            // IndexOf of an empty string returns 0.
            FilterText = filterText ?? string.Empty;
            GroupName = "ConfigurationsFilter";
            _ruleParameters.Add(new RuleParameterExtended
            {
                Name = FilterTextRuleName,
                Group = GroupName,
                Caption = FramingLocalizationUtils.GetString("globalCaptionFilter", "Filter"),
                ValueString = FilterText
            });
            // Filling VisibleConfigurations here means it holds the matches before any caller runs
            // Update.
            Update();
        }

        public string FilterText { get; private set; }

        public List<string> VisibleConfigurations { get; private set; } = new List<string>();

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set { _ruleParameters = value; OnPropertyChanged(); }
        }

        public void Update()
        {
            // A null result falls back to empty, because IndexOf below throws on a null search
            // string.
            FilterText = _ruleParameters.UpdateText(FilterTextRuleName, FilterText) ?? string.Empty;
            // For example, the text "wall" keeps "Ext Wall 2x6" and "WALL-A" but drops "Roof";
            // null names are skipped.
            VisibleConfigurations = _configurationNames
                .Where(x => x != null && x.IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();
        }
    }
}
