using MideLia.CncWood.Service.CncDataFormat;

namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations
{
    /// <summary>
    /// How the files of one export configuration are named and which folder they go to.
    /// </summary>
    public class FileNameAndFolder
    {
        public FileNameAndFolder(IFileNameProvider fileNameProvider, FolderCreatorGeneral folderCreator)
        {
            FileNameProvider = fileNameProvider;
            FolderCreator = folderCreator;
        }

        public IFileNameProvider FileNameProvider { get; }

        public FolderCreatorGeneral FolderCreator { get; }
    }
}
