using System.Collections.Generic;

namespace MideLia.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Read access to items grouped by category, e.g. the dimension groups or parameter filters
    /// available for one element category.
    /// </summary>
    public interface IGetRepositoryWithCategory<T>
    {
        IEnumerable<T> Get(string category);
    }
}
