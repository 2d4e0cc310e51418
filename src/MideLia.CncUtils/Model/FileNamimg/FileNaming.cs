using System.Collections.Generic;

namespace MideLia.CncUtils.Model.FileNamimg
{
    /// <summary>
    /// How the files of an export are named: the chosen name parts in order, joined by the
    /// separator. Saved with the export configuration.
    /// </summary>
    public class FileNaming
    {
        public List<string> Prefixes { get; set; } = new List<string>();

        public string Separator { get; set; } = "_";

        /// <summary>
        /// An independent copy, so an edit can be cancelled.
        /// </summary>
        public FileNaming Clone()
        {
            return new FileNaming
            {
                Prefixes = Prefixes == null ? new List<string>() : new List<string>(Prefixes),
                Separator = Separator
            };
        }
    }
}
