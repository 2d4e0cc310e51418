using MideLia.CncWood.Service.CncDataFormat;

namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations
{
    /// <summary>
    /// Makes the export folder once: the first Create asks the wrapped creator, later calls
    /// return the same folder, so every file of one export lands in one folder. A failed attempt
    /// (empty path) is tried again on the next call.
    /// </summary>
    public class CachedFolderCreator : FolderCreatorGeneral
    {
        private readonly FolderCreatorGeneral _folderCreator;
        private string _folder;

        public CachedFolderCreator(FolderCreatorGeneral folderCreator)
            : base(folderCreator.DocH, folderCreator.ExportedHostType, folderCreator.FrameAnalyzerConfig)
        {
            _folderCreator = folderCreator;
        }

        public override string Create()
        {
            if (string.IsNullOrWhiteSpace(_folder))
            {
                _folder = _folderCreator.Create();
            }

            return _folder;
        }
    }
}
