using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Repository.Repositories.Interfaces;

namespace MideLia.Revit.FramingDimensioning.DataAccess.DecoratingRepositories
{
    /// <summary>
    /// Reads the items of a category from another repository, keeps those passing the filter and
    /// converts them.
    /// </summary>
    public class CastRepositoryWithCategory<TIn, TOut> : IGetRepositoryWithCategory<TOut>
    {
        private readonly IGetRepositoryWithCategory<TIn> _repository;
        private readonly Func<TIn, TOut> _cast;
        private readonly Func<TIn, bool> _filter;

        public CastRepositoryWithCategory(IGetRepositoryWithCategory<TIn> repository, Func<TIn, TOut> cast, Func<TIn, bool> filter)
        {
            _repository = repository;
            _cast = cast;
            _filter = filter;
        }

        public IEnumerable<TOut> Get(string category)
        {
            return _repository.Get(category).Where(_filter).Select(_cast).ToList();
        }
    }
}
