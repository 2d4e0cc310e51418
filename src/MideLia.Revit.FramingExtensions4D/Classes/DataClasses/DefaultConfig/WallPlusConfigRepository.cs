using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Repository.Common;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The framing configurations of the current unit system: one XML file a configuration in the
    /// framing configurations folder. A cached instance serves the lookups by GUID.
    /// </summary>
    public class WallPlusConfigRepository : XmlConfigurationRepositoryBase<FrameConfigurationInfo>
    {
        private const string FramingConfigurationsFolder = "Framing Configurations";

        private static WallPlusConfigRepository _cached;
        private static string _cachedPath;

        public WallPlusConfigRepository(string path, bool createDirecotryIfNotExists = true)
            : base(path, createDirecotryIfNotExists)
        {
        }

        /// <summary>
        /// Folder of the framing configurations of the current unit system.
        /// </summary>
        public static string GetConfigurationsRepositoryPath(bool createIfNotExists)
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder(
                System.IO.Path.Combine(GLOBAL_PARAMETERS.CONF_PREFIX, FramingConfigurationsFolder), createIfNotExists);
        }

        /// <summary>
        /// A repository freshly read from the configurations folder.
        /// </summary>
        public static WallPlusConfigRepository GetConfigurationsRepository()
        {
            return new WallPlusConfigRepository(GetConfigurationsRepositoryPath(true));
        }

        /// <summary>
        /// The repository read once and kept; read again when the unit system (and so the folder)
        /// changed.
        /// </summary>
        public static WallPlusConfigRepository GetCachedConfigurationsRepository(bool createIfNotExists)
        {
            string path = GetConfigurationsRepositoryPath(createIfNotExists);
            if (_cached == null || !string.Equals(_cachedPath, path, StringComparison.OrdinalIgnoreCase))
            {
                _cached = new WallPlusConfigRepository(path, createIfNotExists);
                _cachedPath = path;
            }
            return _cached;
        }

        /// <summary>
        /// The configuration the layer is framed with: found by the layer's configuration GUID, or
        /// by its name when no configuration has that GUID; null when the layer names none.
        /// </summary>
        public FrameConfigurationInfo GetConfiguration(HostObjectLayerConfigVM layerConfig)
        {
            if (layerConfig == null || Configurations == null)
            {
                return null;
            }
            FrameConfigurationInfo result = null;
            if (!string.IsNullOrWhiteSpace(layerConfig.FramingConfigurationGUID))
            {
                result = Configurations.FirstOrDefault(x => x.Item.GUID == layerConfig.FramingConfigurationGUID)?.Item;
            }
            if (result == null && !string.IsNullOrWhiteSpace(layerConfig.FramingConfigurationName))
            {
                result = Configurations.FirstOrDefault(x => x.Item.ConfigurationName == layerConfig.FramingConfigurationName)?.Item;
            }
            return result;
        }

        /// <summary>
        /// What OK of the framing configuration window does once the tabs wrote their values back:
        /// saves the configuration in the cached repository and makes it the default configuration
        /// that Frame reads (DefaultConfigurationName).
        /// </summary>
        public static void PersistAsDefault(FrameConfigurationInfo configuration, Document doc)
        {
            WallPlusConfigRepository repository = GetCachedConfigurationsRepository(true);
            repository.Persist(configuration, doc, null);
            repository.DefaultConfigInfo.ConfigurationName = configuration.ConfigurationName;
            repository.DefaultConfigInfo.Persist();
        }

        /// <summary>
        /// Writes the configuration to its file in the configurations folder (under the given file
        /// name, or its own) and reads the folder again.
        /// </summary>
        public void Persist(FrameConfigurationInfo configuration, Document doc, string configurationFileName)
        {
            if (configuration == null)
            {
                return;
            }
            string fileName = string.IsNullOrWhiteSpace(configurationFileName)
                ? configuration.ConfigurationFileName
                : configurationFileName;
            if (string.IsNullOrWhiteSpace(fileName))
            {
                fileName = configuration.ConfigurationName + ".xml";
            }
            if (!fileName.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
            {
                fileName += ".xml";
            }
            if (!Directory.Exists(Path))
            {
                Directory.CreateDirectory(Path);
            }
            ApplicationData.SerializeXmlWithPath(configuration, System.IO.Path.Combine(Path, fileName));
            ReLoad();
        }
    }
}
