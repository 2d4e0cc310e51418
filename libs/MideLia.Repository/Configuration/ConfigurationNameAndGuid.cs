using MideLia.Repository.Configuration.Interfaces;

namespace MideLia.Repository.Configuration
{
    /// <summary>
    /// The identity of a configuration (name and GUID), stored where a configuration is referred
    /// to, e.g. the split configuration applied to a part. It keeps no link to the configuration
    /// object itself, so it serializes on its own.
    /// </summary>
    public class ConfigurationNameAndGuid
    {
        public ConfigurationNameAndGuid()
        {
        }

        /// <summary>
        /// Copies name and GUID of configuration; null gives an empty identity.
        /// </summary>
        public ConfigurationNameAndGuid(IConfiguration configuration)
        {
            if (configuration != null)
            {
                ConfigurationName = configuration.ConfigurationName;
                GUID = configuration.GUID;
            }
        }

        public string ConfigurationName { get; set; }

        public string GUID { get; set; }

    }
}
