using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// Stud spacing editor of the framing configuration window: holds the calculated first gap
    /// (DGL1) and last gap (DGR1) rows that the Start/End/Both spacing types fill from the
    /// default stud settings.
    /// </summary>
    public class VerticalSpacingVM
    {
        public VerticalSpacingVM(RuleParameterExtended ruleCalculatedDGL1, RuleParameterExtended ruleCalculatedDGR1, bool formDefaultConfig)
        {
            RuleCalculatedDGL1 = ruleCalculatedDGL1;
            RuleCalculatedDGR1 = ruleCalculatedDGR1;
            FormDefaultConfig = formDefaultConfig;
        }

        /// <summary>
        /// True when the editor belongs to the default configuration (not to a frame instance).
        /// </summary>
        public bool FormDefaultConfig { get; }

        /// <summary>
        /// Which gaps the stud spacing is used for (first, last, both, ...), as chosen in the editor.
        /// </summary>
        public SpacingType StudSpacingType { get; set; }

        /// <summary>
        /// Calculated distance from the start of the frame to the first stud.
        /// </summary>
        public RuleParameterExtended RuleCalculatedDGL1 { get; }

        /// <summary>
        /// Calculated distance from the last stud to the end of the frame.
        /// </summary>
        public RuleParameterExtended RuleCalculatedDGR1 { get; }
    }
}
