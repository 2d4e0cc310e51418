/*
 * Turns a list of member type names into check rows and reads the unchecked ones back as hidden
 * names. The constructor builds the rows once from the names and the starting hidden list, and
 * UpdateRuleParameters later looks each row up by the same group name plus type name key.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.CommonControls.Filtering.Implementations.Persistance;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Forms.RP;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes
{
    /// <summary>
    /// One check row per member type name (checked = not hidden). UpdateRuleParameters reads the
    /// rows into HiddenTypeNames; nothing reads those, so the configuration window doesn't show
    /// the rows.
    /// </summary>
    public class FilterTypesVm : RuleParameterProviderBase
    {
        private readonly List<string> _typeNames;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();

        public FilterTypesVm(TypesFilter filter, IEnumerable<string> typeNames, IEnumerable<string> hiddenTypeNames)
        {
            Filter = filter;
            // Duplicates are dropped so each name gets exactly one row key; for example
            // "A","A","B" gives rows for A and B.
            _typeNames = typeNames.Distinct().ToList();
            // A null hidden list counts as nothing hidden.
            HiddenTypeNames = new List<string>(hiddenTypeNames ?? Enumerable.Empty<string>());
            GroupName = "FilterTypes";
            foreach (var name in _typeNames)
            {
                var rule = RuleParameterExtended.CreateBooleanParameter(GroupName + name, name, !HiddenTypeNames.Contains(name));
                rule.Group = GroupName;
                _ruleParameters.Add(rule);
            }
        }

        public TypesFilter Filter { get; }

        /// <summary>
        /// The type names whose rows are unchecked.
        /// </summary>
        public List<string> HiddenTypeNames { get; private set; }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get => _ruleParameters;
            set { _ruleParameters = value; OnPropertyChanged(); }
        }

        public void UpdateRuleParameters()
        {
            // Each row's current visible state is passed as the default value. Names whose row
            // reads false become the new hidden list; for example, with names A and B and A
            // unchecked, the list is [A].
            HiddenTypeNames = _typeNames
                .Where(name => !_ruleParameters.UpdateBoolean(GroupName + name, !HiddenTypeNames.Contains(name)))
                .ToList();
        }
    }
}
