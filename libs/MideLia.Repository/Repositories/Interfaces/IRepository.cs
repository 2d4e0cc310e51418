using System;
using System.Collections.Generic;
using MideLia.CollectionExtensions;

namespace MideLia.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A store of items kept by key: read all, read one, save (add or replace) and delete.
    /// </summary>
    public interface IRepository<T> : IGetRepositoryWithMaybe<T>
    {
        void Save(T item);

        /// <summary>
        /// Deletes the item stored under key; a missing key does nothing.
        /// </summary>
        void Delete(string key);

        /// <summary>
        /// Deletes the item with this id; a missing id does nothing.
        /// </summary>
        void Delete(Guid id);
    }
}
