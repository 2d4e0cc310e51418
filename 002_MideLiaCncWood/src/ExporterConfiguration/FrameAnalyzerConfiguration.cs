using System.Collections.Generic;
using System.Linq;
using MideLia.CncWood.ExporterConfiguration.Models;
using MideLia.CncWood.Service.Frame.LayeredFrame;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;

namespace MideLia.CncWood.ExporterConfiguration
{
    /// <summary>
    /// Everything a frame is analysed and exported with: the export configuration (files, project
    /// data, member options), the marking rules of its members and the advanced CNC settings
    /// (trimming, nailing, element names). Single layers may have a configuration of their own.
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

        /// <summary>
        /// Which members siding boards are nailed to.
        /// </summary>
        public NailingElementsFiltering NailingElementsFiltering { get; set; } = new NailingElementsFiltering();

        public SidingNailingLayoutSettings SidingNailingLayoutSettings { get; set; } = new SidingNailingLayoutSettings();

        /// <summary>
        /// The per-layer values of the sheathing nailing; none set by default.
        /// </summary>
        public SheathingNailingConfiguration SheathingNailingConfiguration { get; set; } = new SheathingNailingConfiguration();

        /// <summary>
        /// Configurations of single layers, by the index of their compound structure layer.
        /// </summary>
        public Dictionary<int, FrameAnalyzerConfiguration> LayerConfigurations { get; } = new Dictionary<int, FrameAnalyzerConfiguration>();

        /// <summary>
        /// The configuration a layer is exported with: the one set for its (first) compound
        /// structure layer, or else this one.
        /// </summary>
        public FrameAnalyzerConfiguration GetConfigForLayer(IParsedLayer layer)
        {
            var info = layer?.Layers?.FirstOrDefault()?.CompoundLayerStructureInfo;
            if (info != null && LayerConfigurations.TryGetValue(info.LayerIndex, out var config) && config != null)
            {
                return config;
            }

            return this;
        }
    }
}
