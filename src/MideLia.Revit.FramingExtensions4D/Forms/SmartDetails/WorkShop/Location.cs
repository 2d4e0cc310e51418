/*
 * Placement locations with Localized keys and captions: four sides, start and end, three paired
 * locations, and two line-and-rotate options, one running start to end and the other end to start.
 */
using MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum Location
    {
        [Localized("globalCaptionTop", "Top")]
        Top,
        [Localized("globalCaptionBottom", "Bottom")]
        Bottom,
        [Localized("globalCaptionLeft", "Left")]
        Left,
        [Localized("globalCaptionRight", "Right")]
        Right,
        [Localized("globalCaptionStart", "Start")]
        Start,
        [Localized("globalCaptionEnd", "End")]
        End,
        /// <summary>
        /// TopAndBottom (6), LeftAndRight (7) and StartAndEnd (8) are separate members, not flag
        /// combinations. With no Flags attribute, Top | Bottom is 0 | 1 = 1, which is Bottom.
        /// </summary>
        [Localized("globalCaptionTopBottom", "Top & Bottom")]
        TopAndBottom,
        [Localized("globalCaptionLeftRight", "Left & Right")]
        LeftAndRight,
        [Localized("globalCaptionStartEnd", "Start & End")]
        StartAndEnd,
        [Localized("globalCaptionStartEndLineAndRotate", "Start to end line and rotate")]
        Start_End_Line_and_Rotate,
        [Localized("globalCaptionEndStartLineAndRotate", "End to start line and rotate")]
        End_Start_Line_and_Rotate,
    }
}
