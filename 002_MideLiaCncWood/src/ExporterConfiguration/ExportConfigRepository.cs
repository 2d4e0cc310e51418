using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MideLia.CncWood.ExporterConfiguration
{
    /// <summary>
    /// The export configurations saved in a configurations folder (one subfolder a configuration)
    /// and the name of the default one.
    /// </summary>
    public class ExportConfigRepository
    {
        public ExportConfigRepository(string path)
        {
            Path = path;
        }

        public string Path { get; }

        /// <summary>
        /// The configurations read by the last load; null before the first one.
        /// </summary>
        public List<ExportConfiguration> Configurations { get; private set; }

        public ExportDefaultConfigInfo DefaultConfigInfo { get; private set; }

        /// <summary>
        /// The saved configurations, sorted by name, in a new list the caller may extend. They are
        /// read from disk on the first call and again when reload is set.
        /// </summary>
        public List<ExportConfiguration> GetConfigBaseInfo(bool reload)
        {
            if (Configurations == null || reload)
            {
                ReLoad();
            }

            return Configurations.ToList();
        }

        public void ReLoad()
        {
            var configurations = new List<ExportConfiguration>();
            if (Directory.Exists(Path))
            {
                foreach (var directory in Directory.GetDirectories(Path))
                {
                    var config = ExportConfiguration.Load(directory);
                    if (config != null)
                    {
                        // The folder name is the configuration's name, even if the file says
                        // otherwise after the folder was renamed.
                        config.ConfigurationName = System.IO.Path.GetFileName(directory);
                        configurations.Add(config);
                    }
                }
            }

            Configurations = configurations.OrderBy(c => c.ConfigurationName).ToList();
            DefaultConfigInfo = ExportDefaultConfigInfo.Load(Path);
        }

        /// <summary>
        /// The default configuration info with Item set to the configuration of its name; Item is
        /// null when no saved configuration has that name.
        /// </summary>
        public ExportDefaultConfigInfo GetDefaultConfig(bool reload = false)
        {
            if (Configurations == null || reload)
            {
                ReLoad();
            }

            DefaultConfigInfo.Item = Configurations.FirstOrDefault(c => c.ConfigurationName == DefaultConfigInfo.ConfigurationName);
            return DefaultConfigInfo;
        }

        /// <summary>
        /// Saves the configuration under its name and makes it the default.
        /// </summary>
        public void SaveAsDefault(ExportConfiguration config)
        {
            config.Persist(config.ConfigurationName);
            if (DefaultConfigInfo == null)
            {
                DefaultConfigInfo = ExportDefaultConfigInfo.Load(Path);
            }

            DefaultConfigInfo.ConfigurationName = config.ConfigurationName;
            DefaultConfigInfo.Persist();
        }
    }
}
