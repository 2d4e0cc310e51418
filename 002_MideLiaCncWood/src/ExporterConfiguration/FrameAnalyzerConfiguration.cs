using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace MideLia.CncWood.ExporterConfiguration
{
    /// <summary>
    /// Everything a frame is analysed and exported with: the export configuration (files, project
    /// data, member options), the marking rules of its members and the advanced CNC settings
    /// (trimming, nailing, element names).
    /// </summary>
    public class FrameAnalyzerConfiguration
    {
        public FrameAnalyzerConfiguration(ExportConfiguration exportConfig, MarkingConfigVM markingConfig, AdvancedConfigVM advancedConfig)
        {
            ExportConfig = exportConfig;
            MarkingConfig = markingConfig;
            AdvancedConfig = advancedConfig;
        }

        public ExportConfiguration ExportConfig { get; set; }

        public MarkingConfigVM MarkingConfig { get; set; }

        public AdvancedConfigVM AdvancedConfig { get; set; }
    }
}
