using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

namespace MideLia.CncWood.ExporterConfiguration.Models
{
    /// <summary>
    /// How the nails of siding boards are laid out.
    /// </summary>
    public class SidingNailingLayoutSettings
    {
        public SheatNailingLayoutType LayoutSetting { get; set; } = SheatNailingLayoutType.Default;
    }
}
