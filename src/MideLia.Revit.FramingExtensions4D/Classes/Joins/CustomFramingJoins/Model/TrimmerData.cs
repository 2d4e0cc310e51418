using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// How a trimmer item of a custom join runs: from the bottom of the frame to the header, from
    /// the sill to the header, and so on.
    /// </summary>
    public class TrimmerData
    {
        public TrimmerType TrimmerType { get; set; } = TrimmerType.BottomFrameToHeader;
    }
}
