using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MideLia.CollectionExtensions;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Repository.Repositories.Interfaces;
using MideLia.Utilities;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingDimensioning.DataAccess.ConfigurationRepositories
{
    /// <summary>
    /// Keeps configurations as XML files (one file a configuration, named after it) in the folder
    /// the path provider gives. The folder is read on every Get, so the files are the only store.
    /// A file that cannot be read as T is skipped; a missing folder reads as empty.
    /// </summary>
    public class ConfigurationFileRepository<T> : IRepository<T> where T : class, IConfigurationFile
    {
        private readonly IProvider<string> _pathProvider;

        public ConfigurationFileRepository(IProvider<string> pathProvider)
        {
            _pathProvider = pathProvider;
        }

        /// <summary>
        /// Every configuration in the folder, ordered by file name.
        /// </summary>
        public IEnumerable<T> Get()
        {
            return ReadAll().Select(x => x.Item2).ToList();
        }

        /// <summary>
        /// The configuration named key, if any.
        /// </summary>
        public Maybe<T> Get(string key)
        {
            return Maybe<T>.From(Get().FirstOrDefault(x => x.Name == key));
        }

        /// <summary>
        /// Writes item to "&lt;Name&gt;.xml", creating the folder when missing. Another file
        /// holding a configuration of the same name is removed, so a name is stored once.
        /// </summary>
        public void Save(T item)
        {
            var folder = _pathProvider.Provide();
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var path = Path.Combine(folder, StringUtils.PrepareFileName(item.Name) + ".xml");
            foreach (var stored in ReadAll().Where(x => x.Item2.Name == item.Name))
            {
                if (!string.Equals(stored.Item1, path, StringComparison.OrdinalIgnoreCase))
                {
                    InputOutputUtilities.DeleteFile(stored.Item1);
                }
            }

            Serializer.SerializeXml(item, path);
        }

        /// <summary>
        /// Deletes the file of the configuration named key.
        /// </summary>
        public void Delete(string key)
        {
            foreach (var stored in ReadAll().Where(x => x.Item2.Name == key))
            {
                InputOutputUtilities.DeleteFile(stored.Item1);
            }
        }

        /// <summary>
        /// Deletes the file of the configuration with this ID.
        /// </summary>
        public void Delete(Guid id)
        {
            foreach (var stored in ReadAll().Where(x => x.Item2.ID == id))
            {
                InputOutputUtilities.DeleteFile(stored.Item1);
            }
        }

        /// <summary>
        /// Called for every configuration read from a file, before it is handed out, so a derived
        /// repository can bring it up to date.
        /// </summary>
        protected virtual void AfterDeserialize<TItem>(TItem config)
        {
        }

        private List<Tuple<string, T>> ReadAll()
        {
            var result = new List<Tuple<string, T>>();
            var folder = _pathProvider.Provide();
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return result;
            }

            foreach (var file in Directory.GetFiles(folder, "*.xml").OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
            {
                var config = Serializer.DeserializeXml(typeof(T), file, true, true) as T;
                if (config == null)
                {
                    continue;
                }

                AfterDeserialize(config);
                result.Add(Tuple.Create(file, config));
            }

            return result;
        }
    }
}
