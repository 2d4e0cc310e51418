using System.Linq;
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

        /// <summary>
        /// The default configuration, else the first. When none is saved yet, one is made from
        /// the defaults and saved as the default first, as the configuration window does.
        /// </summary>
        public ExportConfiguration GetDefaultOrFirstConfig()
        {
            if (!GetConfigBaseInfo(false).Any())
            {
                SaveAsDefault(new ExportConfiguration { IsPredefinedConfig = true, ConfigurationName = ExportConfigManager.DefaultConfigurationName });
            }

            return GetDefaultOrFirst(true);
        }
    }
}
