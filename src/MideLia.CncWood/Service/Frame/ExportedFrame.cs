using Autodesk.Revit.DB;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.CncWood.Service.Frame
{
    /// <summary>
    /// A framed host chosen for export: the host element, the export configuration that applies
    /// to it and the host's own directions.
    /// </summary>
    public class ExportedFrame
    {
        public ExportedFrame(Element hostElement, FrameAnalyzerConfiguration frameAnalyzerConfig, FrameVectors frameVectors)
        {
            HostElement = hostElement;
            FrameAnalyzerConfig = frameAnalyzerConfig;
            FrameVectors = frameVectors;
        }

        public Element HostElement { get; }

        public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; set; }

        public FrameVectors FrameVectors { get; }
    }
}
