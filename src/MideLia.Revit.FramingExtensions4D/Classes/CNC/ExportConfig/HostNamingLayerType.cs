/*
 * Layer roles used for host naming. Invalid is zero, so an unset field reads as no valid layer.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum HostNamingLayerType
    {
        Invalid = 0,
        MainFrame = 1,
        SecondaryFrame = 2,
        VerticalNailer = 3,
        HorizontalNailer = 4,
        Siding = 5,
        VerticalSiding = 6,
        HorizontalSiding = 7,
        Sheeting = 8,
        Membrane = 9,
        NailersMarking = 10,
        Panel = 11
    }
}
