/*
 * Names the end-connection kinds, each with a Localized key and caption.
 */
using MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum EndConnections
    {
        /// <summary>
        /// Free is member 0 and so the default, yet both its key and its caption read "Always";
        /// here the code name and the UI text differ.
        /// </summary>
        [Localized("globalCaptionAlways", "Always")]
        Free,
        [Localized("globalCaptionLBInnerCorner", "LBI Connection")]
        LBI,
        [Localized("globalCaptionLInnerCorner", "LI Connection")]
        LI,
        [Localized("globalCaptionLBOutterCorner", "LBO Connection")]
        LBO,
        [Localized("globalCaptionLOutterCorner", "LO Connection")]
        LO,
        [Localized("globalCaptionTConnection", "T Connection")]
        T,
        [Localized("globalCaptionTButtConnection", "TB Connection")]
        TB,
        [Localized("globalCaptionVConnectionTree", "V Connection")]
        V
    }
}
