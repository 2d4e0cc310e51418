/*
 * Trim categories 0 to 7, plus alias names that share those values. Parsing any alias gives the
 * same value as its base name. Because several names share one value, ToString on such a value may
 * return any of the names bound to it.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum TrimCategoryEnum
    {
        Left = 0,
        Right = 1,
        Bottom = 2,
        Top = 3,
        InnerSideLoop = 4,
        InnerLoop = 5,
        RoundLoop = 6,
        InternalPartCurves = 7,

        // The names the CNC export (MideLia.CncWood) uses for the same categories.
        LeftSide = Left,
        LEFT_SIDE = Left,
        RightSide = Right,
        RIGHT_SIDE = Right,
        BottomSide = Bottom,
        BOTTOM_SIDE = Bottom,
        TopSide = Top,
        TOP_SIDE = Top,
        InnerContours = InnerSideLoop,
        INSIDE_AREAS_SIDES = InnerSideLoop,
        InnerLoops = InnerLoop,
        INSIDE_AREAS = InnerLoop,
        RoundInnerLoops = RoundLoop,
        ROUND_AREAS = RoundLoop,
        AdditionalHelper = InternalPartCurves,
        TRIM_BOUNDS = InternalPartCurves
    }
}
