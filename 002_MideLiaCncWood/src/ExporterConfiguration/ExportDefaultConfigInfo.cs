using System.IO;
using System.Xml.Serialization;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.CncWood.ExporterConfiguration
{
    /// <summary>
    /// Which export configuration is the default one, kept by name in a file of the configurations
    /// folder. Item is the configuration of that name, found when the repository loads it.
    /// </summary>
    public class ExportDefaultConfigInfo
    {
        public const string FileName = "DefaultExportConfiguration.xml";

        public string ConfigurationName { get; set; } = "";

        [XmlIgnore]
        public string FilePath { get; set; }

        [XmlIgnore]
        public ExportConfiguration Item { get; set; }

        public void Persist()
        {
            var directory = Path.GetDirectoryName(FilePath);
            if (!string.IsNullOrEmpty(directory) && !Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            Serializer.SerializeXml(this, FilePath);
        }

        /// <summary>
        /// Reads the default from the configurations folder; a folder without one gives an empty
        /// default bound to that folder.
        /// </summary>
        public static ExportDefaultConfigInfo Load(string configurationsLocation)
        {
            var path = Path.Combine(configurationsLocation, FileName);
            var info = File.Exists(path)
                ? Serializer.DeserializeXml(typeof(ExportDefaultConfigInfo), path, true, false) as ExportDefaultConfigInfo
                : null;
            info = info ?? new ExportDefaultConfigInfo();
            info.FilePath = path;
            return info;
        }
    }
}
