using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Repository.Repositories.Interfaces;

namespace MideLia.Revit.FramingDimensioning.DataAccess.DecoratingRepositories
{
    /// <summary>
    /// Reads each category from the inner repository once and hands out the same items on later
    /// reads, each key (from the key selector) once, so every view model sharing this instance
    /// shows the same objects.
    /// </summary>
    public class CachedGetRepositoryWithCategory<T> : IGetRepositoryWithCategory<T>
    {
        private readonly IGetRepositoryWithCategory<T> _repository;
        private readonly Func<T, string> _keySelector;
        private readonly Dictionary<string, List<T>> _cache = new Dictionary<string, List<T>>();

        public CachedGetRepositoryWithCategory(IGetRepositoryWithCategory<T> repository, Func<T, string> keySelector)
        {
            _repository = repository;
            _keySelector = keySelector;
        }

        public IEnumerable<T> Get(string category)
        {
            var key = category ?? string.Empty;
            List<T> items;
            if (!_cache.TryGetValue(key, out items))
            {
                items = _repository.Get(category)
                    .GroupBy(_keySelector)
                    .Select(g => g.First())
                    .ToList();
                _cache[key] = items;
            }

            return items;
        }
    }
}
