/*
 * Continue or cancel choice when frame link or other data is missing; Continue is the default.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public enum FrameLinkOrOtherDataIsMissingResolveOptions
    {
        [Localized("globalCaptionContinue", "Continue")] Continue,
        [Localized("buttonCancel", "Cancel")] Cancel
    }
}
