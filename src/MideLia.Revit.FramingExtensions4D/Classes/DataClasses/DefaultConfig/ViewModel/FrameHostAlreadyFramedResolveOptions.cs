/*
 * Choices when a host is already framed, skip, delete and reframe, or update, each with a
 * Localized key and caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum FrameHostAlreadyFramedResolveOptions
    {
        [Localized("globalCaptionSkipFrame", "Skip Frame")] Skip,
        [Localized("globalCaptionDeleteAndReframe", "Delete and Reframe")] Delete,
        [Localized("globalCaptionUpdateFrame", "Update Frame")] Update
    }
}
