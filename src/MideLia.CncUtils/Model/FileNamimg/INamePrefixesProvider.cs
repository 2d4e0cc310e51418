using System.Collections.Generic;

namespace MideLia.CncUtils.Model.FileNamimg
{
    /// <summary>
    /// The parts an export's file names may be made of, offered in the file naming editor. Each
    /// exporter has its own set.
    /// </summary>
    public interface INamePrefixesProvider
    {
        List<string> GetPrefixes();
    }
}
