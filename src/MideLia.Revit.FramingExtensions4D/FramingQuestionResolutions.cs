using MideLia.Revit.FramingExtensions4D.Classes.Actions;

namespace MideLia.Revit.FramingExtensions4D
{
    /// <summary>
    /// Answers given beforehand to the questions framing asks, so a batch run is not stopped by a
    /// prompt.
    /// </summary>
    public class FramingQuestionResolutions
    {
        /// <summary>
        /// What to do with a host that already has a frame in the layer; null when not answered.
        /// </summary>
        public FrameAction? AlreadyFramed { get; set; }

        public bool HasResolutions()
        {
            return AlreadyFramed.HasValue;
        }

        public FrameAction ResolveAlreadyFramed()
        {
            return AlreadyFramed ?? FrameAction.PromtToSelectAction;
        }
    }
}
