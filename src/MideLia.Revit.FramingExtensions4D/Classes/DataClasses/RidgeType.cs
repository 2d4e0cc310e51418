/*
 * Ridge kinds from Any through non-steeped and steeped top or bottom variants; Any is default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public enum RidgeType
    {
        Any,
        NonSteeped,
        NonSteepedTop,
        NonSteepedBottom,
        SteepedTopRidge,
        SteepedBottomRidge,
        SteepedBottomOrTopRidge
    }
}
