using System;
using System.Collections.Generic;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.Service.CncDataFormat;
using MideLia.Common.ValueProviders.Interfaces;

namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations
{
    /// <summary>
    /// Gives the file naming and the export folder for a frame's configuration. They are made once
    /// for each export configuration (by its GUID) and then reused, so all frames exported with one
    /// configuration go to one folder.
    /// </summary>
    public class FileNameAndFolderCachedProvider : IValueProvider<FrameAnalyzerConfiguration, FileNameAndFolder>
    {
        private readonly Func<FrameAnalyzerConfiguration, IFileNameProvider> _fileNameProviderFactory;
        private readonly Func<FrameAnalyzerConfiguration, FolderCreatorGeneral> _folderCreatorFactory;
        private readonly Dictionary<string, FileNameAndFolder> _cache = new Dictionary<string, FileNameAndFolder>();

        public FileNameAndFolderCachedProvider(
            Func<FrameAnalyzerConfiguration, IFileNameProvider> fileNameProviderFactory,
            Func<FrameAnalyzerConfiguration, FolderCreatorGeneral> folderCreatorFactory)
        {
            _fileNameProviderFactory = fileNameProviderFactory;
            _folderCreatorFactory = folderCreatorFactory;
        }

        public FileNameAndFolder Provide(FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            var key = frameAnalyzerConfig?.ExportConfig?.GUID ?? "";
            if (!_cache.TryGetValue(key, out var item))
            {
                item = new FileNameAndFolder(
                    _fileNameProviderFactory(frameAnalyzerConfig),
                    new CachedFolderCreator(_folderCreatorFactory(frameAnalyzerConfig)));
                _cache.Add(key, item);
            }

            return item;
        }
    }
}
