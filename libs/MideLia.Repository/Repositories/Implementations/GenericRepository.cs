using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MideLia.Repository.Common;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Utilities;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Repository.Repositories.Implementations
{
    /// <summary>
    /// The configurations of one kind kept as "*.xml" files in the folder GetPath gives, each file
    /// read with XmlSerializer. Files that cannot be read as T are skipped; a missing folder reads
    /// as empty. A derived repository names the folder and may fix up what was read in
    /// OnAllConfigurationsWasReadFromRepository.
    /// </summary>
    public abstract class GenericRepository<T> where T : class, IXmlConfiguration
    {
        /// <summary>
        /// With initialize the folder is read at once; otherwise the derived repository calls
        /// Init when what GetPath needs is set.
        /// </summary>
        protected GenericRepository(bool initialize)
        {
            Configurations = new List<DeserializedObjectFromFile<T>>();
            if (initialize)
            {
                Init();
            }
        }

        public List<DeserializedObjectFromFile<T>> Configurations { get; protected set; }

        /// <summary>
        /// The folder of the configuration files.
        /// </summary>
        public abstract string GetPath();

        public void Init()
        {
            ReLoad();
        }

        /// <summary>
        /// Reads the folder again.
        /// </summary>
        public virtual void ReLoad()
        {
            var read = new List<DeserializedObjectFromFile<T>>();
            var folder = GetPath();
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
            {
                foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
                {
                    var item = Serializer.DeserializeXml(typeof(T), file, true, true) as T;
                    if (item != null)
                    {
                        read.Add(new DeserializedObjectFromFile<T>(item, file));
                    }
                }
            }

            Configurations = OnAllConfigurationsWasReadFromRepository(read).ToList();
        }

        /// <summary>
        /// Gets what was read from the folder and returns what the repository keeps.
        /// </summary>
        protected virtual IEnumerable<DeserializedObjectFromFile<T>> OnAllConfigurationsWasReadFromRepository(
            IEnumerable<DeserializedObjectFromFile<T>> configs)
        {
            return configs;
        }

        /// <summary>
        /// The first configuration named configurationName, or null.
        /// </summary>
        public T GetConfiguration(string configurationName)
        {
            return Configurations.FirstOrDefault(x => x.Item.ConfigurationName == configurationName)?.Item;
        }

        /// <summary>
        /// The name the folder's default configuration info holds.
        /// </summary>
        public string GetDefaultConfigurationName()
        {
            return DefaultConfigurationInfo.Load(GetPath()).ConfigurationName;
        }

        /// <summary>
        /// The configuration the folder's default configuration info names, else the first one read;
        /// null when none is read.
        /// </summary>
        public T GetDefaultOrFirstConfiguration()
        {
            return GetConfiguration(GetDefaultConfigurationName()) ?? Configurations.FirstOrDefault()?.Item;
        }

        /// <summary>
        /// Names the configuration in the folder's default configuration info.
        /// </summary>
        protected void MakeDefault(T configuration)
        {
            var info = DefaultConfigurationInfo.Load(GetPath());
            info.ConfigurationName = configuration.ConfigurationName;
            info.Persist();
        }

        /// <summary>
        /// Writes configuration to its file: the file it was read from, or "&lt;name&gt;.xml" in
        /// the folder for a new one (the folder is created when missing). A renamed configuration
        /// moves to a file of its new name. The repository then reads the folder again.
        /// </summary>
        public virtual void Persist(T configuration)
        {
            var folder = GetPath();
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var path = Path.Combine(folder, StringUtils.PrepareFileName(configuration.ConfigurationName) + ".xml");
            var stored = Configurations.FirstOrDefault(x => x.Item.GUID == configuration.GUID);
            if (stored != null && !string.IsNullOrEmpty(stored.FilePath)
                && !string.Equals(stored.FilePath, path, StringComparison.OrdinalIgnoreCase))
            {
                InputOutputUtilities.DeleteFile(stored.FilePath);
            }

            Serializer.SerializeXml(configuration, path);
            ReLoad();
        }

        /// <summary>
        /// Deletes the file of the configuration with the GUID of configuration, then reads the
        /// folder again.
        /// </summary>
        public virtual void Delete(T configuration)
        {
            foreach (var stored in Configurations.Where(x => x.Item.GUID == configuration.GUID).ToList())
            {
                if (!string.IsNullOrEmpty(stored.FilePath))
                {
                    InputOutputUtilities.DeleteFile(stored.FilePath);
                }
            }
            ReLoad();
        }
    }
}
