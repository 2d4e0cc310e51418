/*
 * Chooses whether the main frame or the current frame is used; MainFrame is value 0 and the
 * default.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    public enum FrameSource
    {
        [Localized("globalCaptionMainFrame", "Main Frame")] MainFrame,
        [Localized("globalCaptionCurrentFrame", "Current Frame")] CurrentFrame,
    }
}
