using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings
{
    /// <summary>
    /// How the studs standing between openings are aligned (a setting of the tool, kept with its
    /// settings file).
    /// </summary>
    public class StudsBetweenOpeningOptions
    {
        public BetweenOpeningsStudAlignmentType AlignmentType { get; set; } = BetweenOpeningsStudAlignmentType.None;

        /// <summary>
        /// True when the studs of the frame are laid out from its openings: the tool aligns the
        /// studs between openings and the frame has openings.
        /// </summary>
        public static bool IsAlignByOpenings(TotalFrame frame)
        {
            var options = ToolSettings.GetConfig().StudsBetweenOpeningOptions;
            return options != null
                   && options.AlignmentType != BetweenOpeningsStudAlignmentType.None
                   && frame != null
                   && frame.HasFrameOpenings();
        }
    }
}
