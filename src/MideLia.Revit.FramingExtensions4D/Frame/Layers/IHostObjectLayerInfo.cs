/*
 * Describes one layer of a host object. Every value is a string, thickness included, except the
 * integer Number.
 */
namespace MideLia.Revit.FramingExtensions4D.Frame.Layers
{
    public interface IHostObjectLayerInfo
    {
        string Function { get; set; }

        int Number { get; set; }

        string Material { get; set; }

        string Thickness { get; set; }
    }
}
