using System.Collections.Generic;
using MideLia.CollectionExtensions;

namespace MideLia.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Read access to a store: every item, or one item by key as a Maybe that is empty when the
    /// key is unknown.
    /// </summary>
    public interface IGetRepositoryWithMaybe<T>
    {
        IEnumerable<T> Get();

        Maybe<T> Get(string key);
    }
}
