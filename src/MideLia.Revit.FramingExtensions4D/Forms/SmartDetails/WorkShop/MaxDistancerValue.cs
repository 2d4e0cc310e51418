/*
 * Spacing mode with Description captions: fixed spacing (0) or maximal spacing (1).
 */
using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum MaxDistancerValue
    {
        [Description("Fixed Spacing")]
        fixeddistance,
        [Description("Maximal Spacing")]
        fixedmaximaldistance
    }
}
