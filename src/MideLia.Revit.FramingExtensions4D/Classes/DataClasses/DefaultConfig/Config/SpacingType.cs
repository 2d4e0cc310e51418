/*
 * Spacing modes, each carrying a System.ComponentModel Description text for display.
 */
using System.ComponentModel;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    public enum SpacingType
    {
        /// <summary>
        /// Start is value 0 and the default; the rest count up in declared order, so
        /// DoubleFromOpeningsAndEnds is 10.
        /// </summary>
        [Description("Use for First")]Start,
        [Description("Use for Last")]End,
        [Description("Use for Both")]Both,
        [Description("Use Free for Both")]FreeBoth,
        [Description("From First Selected")]FromSelected,
        [Description("Middle")]Middle,
        [Description("Maximal Spacing")]MaximalSpacing,
        [Description("From Middle")]ArrayFromMiddle,
        [Description("By Middle and Array")]ByMiddleAndArray,
        [Description("From Openings and Ends")]FromOpeningsAndEnds,
        [Description("Double From Openings and Ends")]DoubleFromOpeningsAndEnds
    }
}
