/*
 * Justification choices with Description captions. The five members match the first five of
 * LayoutDirection in name and order, so their values 0 to 4 line up.
 */
using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum Justification
    {
        [Description("Center")]
        Center,
        [Description("End")]
        End,
        [Description("Start")]
        Start,
        [Description("Start End")]
        StartEnd,
        [Description("By Gravity Point")]
        ByGravityPoint
    }
}
