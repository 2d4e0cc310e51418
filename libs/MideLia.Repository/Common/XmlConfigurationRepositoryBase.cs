using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Repository.Common
{
    /// <summary>
    /// The configurations stored as "*.xml" files in one folder, read with XmlSerializer. Files
    /// that cannot be read as T are skipped, and a missing folder reads as empty. The folder is
    /// read when the repository is made and again on ReLoad; derived repositories filter or check
    /// the result in AfterReload. The default configuration is found by name among the
    /// configurations that implement IConfiguration.
    /// </summary>
    public class XmlConfigurationRepositoryBase<T> where T : class
    {
        private DefaultConfigurationInfo _defaultConfigInfo;

        public XmlConfigurationRepositoryBase(string path, bool createDirecotryIfNotExists = true)
        {
            Path = path;
            if (createDirecotryIfNotExists && !string.IsNullOrEmpty(path) && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            ReLoad();
        }

        /// <summary>
        /// The folder of the configuration files.
        /// </summary>
        public string Path { get; private set; }

        public IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; set; }

        /// <summary>
        /// Which configuration is the default, read from the folder on first use and on
        /// GetDefaultConfig(true).
        /// </summary>
        public DefaultConfigurationInfo DefaultConfigInfo
        {
            get
            {
                if (_defaultConfigInfo == null)
                {
                    _defaultConfigInfo = DefaultConfigurationInfo.Load(Path);
                }
                return _defaultConfigInfo;
            }
        }

        /// <summary>
        /// Reads every "*.xml" file of the folder again, then runs AfterReload.
        /// </summary>
        public void ReLoad()
        {
            var result = new List<DeserializedObjectFromFile<T>>();
            if (!string.IsNullOrEmpty(Path) && Directory.Exists(Path))
            {
                foreach (var file in Directory.GetFiles(Path, "*.xml").OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    var item = Serializer.DeserializeXml(typeof(T), file, true, true) as T;
                    if (item != null)
                    {
                        result.Add(new DeserializedObjectFromFile<T>(item, file));
                    }
                }
            }

            Configurations = result;
            AfterReload();
        }

        /// <summary>
        /// Runs after each read of the folder. The base repository keeps every file it could read.
        /// </summary>
        public virtual void AfterReload()
        {
        }

        /// <summary>
        /// The loaded configurations themselves, after reading the folder again when reload is
        /// true. The list is new on each call.
        /// </summary>
        public List<T> GetConfigBaseInfo(bool reload)
        {
            if (reload)
            {
                ReLoad();
            }
            return (Configurations ?? Enumerable.Empty<DeserializedObjectFromFile<T>>())
                .Select(x => x.Item)
                .ToList();
        }

        /// <summary>
        /// The configuration named in the default info, or null when none is named or it is not
        /// among the loaded ones. With reload, the folder and the default info are read again
        /// first.
        /// </summary>
        public DeserializedObjectFromFile<T> GetDefaultConfig(bool reload = false)
        {
            if (reload)
            {
                _defaultConfigInfo = null;
                ReLoad();
            }

            var name = DefaultConfigInfo.ConfigurationName;
            if (string.IsNullOrEmpty(name) || Configurations == null)
            {
                return null;
            }
            return Configurations.FirstOrDefault(x => (x.Item as IConfiguration)?.ConfigurationName == name);
        }

        /// <summary>
        /// The configuration named in the default info, else the first loaded one; null when none
        /// is loaded. With reload, as GetDefaultConfig.
        /// </summary>
        public T GetDefaultOrFirst(bool reload = false)
        {
            return GetDefaultConfig(reload)?.Item ?? GetConfigBaseInfo(false).FirstOrDefault();
        }
    }
}
