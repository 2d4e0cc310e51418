using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Common.Filtering.Interfaces;
using MideLia.CommonControls.Filtering.Implementations.BuildInFilters;
using MideLia.ElementExtentions;
using MideLia.CncWood.ExporterConfiguration.ElementMarking;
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
        /// What frames are exported with by the export configuration: the configuration made
        /// usable for the machine type, the marking chosen in its element marking configuration
        /// (saved in its folder) and its advanced settings.
        /// </summary>
        public static FrameAnalyzerConfiguration Load(DocumentContainer docH, ExportConfiguration exportConfig)
        {
            var config = ExportConfiguration.ManageConfigBySaw(exportConfig);
            config.DocH = docH;
            return new FrameAnalyzerConfiguration(config, new ElementMarkingConfigSelectionViewModel(docH, config).CurrentConfig, config.AdvancedConfig);
        }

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

        /// <summary>
        /// The parameter filters the marking configuration offers for frame members: the
        /// parameters of the document's structural framing instances (and of their types with
        /// includeTypeParameters). Empty without a document.
        /// </summary>
        public static List<IFilterBy<Element, Parameter, object>> CollectFrameElementAvailableFilters(DocumentContainer docH,
            bool includeTypeParameters)
        {
            return ParameterFiltersCollector.Collect(
                CollectInstances(docH, BuiltInCategory.OST_StructuralFraming), includeTypeParameters);
        }

        /// <summary>
        /// The parameter filters offered for CLT panels: the parameters of the document's walls and
        /// floors (and of their types with includeTypeParameters).
        /// </summary>
        public static List<IFilterBy<Element, Parameter, object>> CollectFrameCltPanelsAvailableFilters(DocumentContainer docH,
            bool includeTypeParameters)
        {
            return ParameterFiltersCollector.Collect(
                CollectInstances(docH, BuiltInCategory.OST_Walls).Concat(CollectInstances(docH, BuiltInCategory.OST_Floors)),
                includeTypeParameters);
        }

        /// <summary>
        /// The parameter filters offered for frame details: the parameters of the document's
        /// family instances that are neither frame members nor doors or windows, and of their types.
        /// </summary>
        public static List<IFilterBy<Element, Parameter, object>> CollectFrameDetailsAvailableFilters(DocumentContainer docH)
        {
            var doc = docH?.Doc;
            if (doc == null)
            {
                return new List<IFilterBy<Element, Parameter, object>>();
            }

            var excluded = new[] { BuiltInCategory.OST_StructuralFraming, BuiltInCategory.OST_Doors, BuiltInCategory.OST_Windows }
                .Select(x => (int)x)
                .ToList();
            var details = new FilteredElementCollector(doc)
                .OfClass(typeof(FamilyInstance))
                .WhereElementIsNotElementType()
                .Where(x => x.Category != null && !excluded.Contains(x.Category.Id.IntegerValue));
            return ParameterFiltersCollector.Collect(details, true);
        }

        private static IEnumerable<Element> CollectInstances(DocumentContainer docH, BuiltInCategory category)
        {
            var doc = docH?.Doc;
            return doc == null
                ? Enumerable.Empty<Element>()
                : new FilteredElementCollector(doc).OfCategory(category).WhereElementIsNotElementType().ToElements();
        }
    }
}
