using System.Collections.Generic;
using MideLia.Repository.Common;
using MideLia.Repository.Configuration.Interfaces;

namespace MideLia.Repository.Repositories.Implementations
{
    /// <summary>
    /// A repository of one configuration held in memory, e.g. the configuration of one part
    /// being edited. It never reads the folder; saving replaces the held item instead of writing
    /// a file, and the caller takes the result back with GetItem.
    /// </summary>
    public class SingleItemGenericRepository<T> : GenericRepository<T> where T : class, IXmlConfiguration
    {
        private readonly string _pathToConfigs;

        public SingleItemGenericRepository(T item, string pathToConfigs) : base(false)
        {
            _pathToConfigs = pathToConfigs;
            SetItem(item);
        }

        public override string GetPath()
        {
            return _pathToConfigs;
        }

        public T GetItem()
        {
            return Configurations.Count > 0 ? Configurations[0].Item : null;
        }

        /// <summary>
        /// Makes item the one configuration held.
        /// </summary>
        public void SetItem(T item)
        {
            Configurations = new List<DeserializedObjectFromFile<T>>
            {
                new DeserializedObjectFromFile<T>(item, string.Empty)
            };
        }

        /// <summary>
        /// Keeps the held item: there is nothing on disk to read.
        /// </summary>
        public override void ReLoad()
        {
            Configurations = new List<DeserializedObjectFromFile<T>>(OnAllConfigurationsWasReadFromRepository(Configurations));
        }

        public override void Persist(T configuration)
        {
            SetItem(configuration);
        }

        /// <summary>
        /// The one item cannot be deleted; the repository keeps it.
        /// </summary>
        public override void Delete(T configuration)
        {
            ReLoad();
        }
    }
}
