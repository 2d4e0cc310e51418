/*
 * Layout direction choices with Localized keys and captions. The first four members match
 * LayoutDirectionSimple and the first five match Justification, with the same values 0 to 4. Two
 * further members follow: ConnectedEnd at 5 and ConnectionCenter at 6.
 */
using MideLia.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum LayoutDirection
    {
        [Localized("globalCaptionCenter", "Center")]
        Center,
        [Localized("globalCaptionEnd", "End")]
        End,
        [Localized("globalCaptionStart", "Start")]
        Start,
        [Localized("globalCaptionStartEndenum", "Start End")]
        StartEnd,
        [Localized("globalCaptionByGravityPoint", "By Gravity Point")]
        ByGravityPoint,
        [Localized("globalCaptionConnectedEnd", "Connected End")]
        ConnectedEnd,
        [Localized("globalCaptionConnectionCenter", "Connection Center")]
        ConnectionCenter
    }
}
