/*
 * Exposes two settable double values, B and H.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public interface IBH
    {
        double B { get; set; }

        double H { get; set; }
    }
}
