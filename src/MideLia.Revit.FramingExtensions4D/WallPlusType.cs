/*
 * Wall material kind: wood, steel, wood and steel, or concrete.
 */
namespace MideLia.Revit.FramingExtensions4D
{
    public enum WallPlusType
    {
        Wood = 0,
        Steel = 1,
        WoodAndSteel = 2,
        Concrete = 3
    }
}
