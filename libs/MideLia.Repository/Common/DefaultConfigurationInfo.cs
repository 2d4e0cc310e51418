using System.IO;
using System.Xml.Serialization;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Repository.Common
{
    /// <summary>
    /// Which configuration of a repository folder is the default one. It is kept in the file
    /// "DefaultConfiguration.info" in that folder (XML, but not "*.xml", so it is never read as a
    /// configuration).
    /// </summary>
    public class DefaultConfigurationInfo
    {
        public const string FileName = "DefaultConfiguration.info";

        public string ConfigurationName { get; set; }

        [XmlIgnore]
        public string FilePath { get; set; }

        /// <summary>
        /// Reads the default info of folder. A missing or unreadable file gives an info with no
        /// name, which Persist writes to that folder.
        /// </summary>
        public static DefaultConfigurationInfo Load(string folder)
        {
            var path = Path.Combine(folder ?? string.Empty, FileName);
            DefaultConfigurationInfo info = null;
            if (File.Exists(path))
            {
                info = Serializer.DeserializeXml(typeof(DefaultConfigurationInfo), path, true, true) as DefaultConfigurationInfo;
            }

            info = info ?? new DefaultConfigurationInfo();
            info.FilePath = path;
            return info;
        }

        /// <summary>
        /// Writes the info back to its file, creating the folder when missing.
        /// </summary>
        public void Persist()
        {
            var folder = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            Serializer.SerializeXml(this, FilePath);
        }
    }
}
