using MideLia.CncWood.ExporterConfiguration;
using MideLia.ElementExtentions;
using MideLia.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace MideLia.CncWood.Service.CncDataFormat
{
    /// <summary>
    /// Makes the folder the CNC files of an export are written to: the document, the kind of the
    /// exported hosts and their configuration a creator of each machine (FolderCreatorWup,
    /// FolderCreatorRandekRCS) makes its folder from.
    /// </summary>
    public abstract class FolderCreatorGeneral
    {
        protected FolderCreatorGeneral(DocumentContainer docH, HostType exportedHostType, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            DocH = docH;
            ExportedHostType = exportedHostType;
            FrameAnalyzerConfig = frameAnalyzerConfig;
        }

        public DocumentContainer DocH { get; }

        public HostType ExportedHostType { get; }

        public FrameAnalyzerConfiguration FrameAnalyzerConfig { get; }

        /// <summary>
        /// The path of the folder made; empty when it could not be made or written to.
        /// </summary>
        public abstract string Create();
    }
}
