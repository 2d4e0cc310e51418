/*
 * Reads, for each picked element, the group-ID map that the dimension schema put on it, and
 * flattens the keys into one list of distinct ID strings. Elements without a valid entity of the
 * schema add nothing, so picking only unrelated elements gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using MideLia.CollectionExtensions;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Repository.Repositories.Interfaces;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
    /// <summary>
    /// The IDs of the dimension groups the picked annotations belong to (read from their schema
    /// marks), each once: what DimensionManager updates or deletes.
    /// </summary>
    public class SelectedDimensionGroupsRepository : IGetRepositoryWithMaybe<string>
    {
        private readonly IEnumerable<Element> _pickedElements;
        private readonly IProvider<Schema> _schemaProvider;

        public SelectedDimensionGroupsRepository(IEnumerable<Element> pickedElements, IProvider<Schema> schemaProvider)
        {
            _pickedElements = pickedElements;
            _schemaProvider = schemaProvider;
        }

        public IEnumerable<string> Get()
        {
            var schema = _schemaProvider.Provide();
            // An annotation marked by two groups gives both IDs; Distinct keeps one copy of an ID
            // shared by several picked annotations.
            return _pickedElements
                .Select(e => e.GetEntity(schema))
                .Where(entity => entity != null && entity.IsValid())
                .SelectMany(entity => entity.Get<IDictionary<Guid, string>>("name").Keys)
                .Distinct()
                .Select(id => id.ToString())
                .ToList();
        }

        public Maybe<string> Get(string key)
        {
            // The list is rebuilt on each call and keys must match Guid.ToString's lower-case
            // hyphenated form exactly.
            return Maybe<string>.From(Get().FirstOrDefault(id => id == key));
        }
    }
}
