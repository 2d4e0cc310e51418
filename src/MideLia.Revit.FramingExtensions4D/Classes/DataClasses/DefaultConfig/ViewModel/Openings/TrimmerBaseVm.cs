using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Beams;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// Adds the trimmer rows to a type tab: the stud count of each trimmer layer, named
    /// GroupName + "ruleTrimmerStudCount" + layer number, which
    /// SerializedTypeByDepthAndCount reads back.
    /// </summary>
    public class TrimmerBaseVm
    {
        private readonly ComponentWithTypeVM _owner;

        public TrimmerBaseVm(ComponentWithTypeVM owner)
        {
            _owner = owner;
        }

        /// <summary>
        /// The stud count row of layer index; with right set the count of the right side is
        /// shown.
        /// </summary>
        public RuleParameterExtended AddTrimmerStudCountRule(SerializedTypeByDepthAndCount type, int index, string caption, bool right)
        {
            var count = type == null ? 1 : (right ? type.StudCountRight : type.StudCount);
            var rule = RuleParameterExtended.CreateIntParameter(
                _owner.GroupName + SerializedTypeByDepthAndCount.StudCountRuleKey + index,
                _owner.GroupIdent + caption, count, true);
            rule.Group = _owner.GroupName;
            rule.ToolTipDescription = "minimum0";
            _owner.RuleParameters.Add(rule);
            return rule;
        }
    }
}
