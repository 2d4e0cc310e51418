/*
 * Kinds of framed host: wall, floor, roof, truss, rafter, or CLT frame.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum FrameHostType
    {
        WallFrame = 0,
        FloorFrame = 1,
        RoofFrame = 2,
        TrussFrame = 3,
        RafterFrame = 4,
        CltFrame = 5
    }
}
