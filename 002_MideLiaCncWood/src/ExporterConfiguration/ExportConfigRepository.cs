using MideLia.Repository.Common;

namespace MideLia.CncWood.ExporterConfiguration
{
    /// <summary>
    /// The export configurations saved in a configurations folder (one "&lt;name&gt;.xml" file a
    /// configuration) and which of them is the default.
    /// </summary>
    public class ExportConfigRepository : XmlConfigurationRepositoryBase<ExportConfiguration>
    {
        public ExportConfigRepository(string path)
            : base(path)
        {
        }

        /// <summary>
        /// Saves the configuration under its name into the repository folder and makes it the
        /// default.
        /// </summary>
        public void SaveAsDefault(ExportConfiguration config)
        {
            config.Persist(config.ConfigurationName, Path);
            DefaultConfigInfo.ConfigurationName = config.ConfigurationName;
            DefaultConfigInfo.Persist();
        }
    }
}
