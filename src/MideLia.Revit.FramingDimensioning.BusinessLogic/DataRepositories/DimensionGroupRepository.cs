/*
 * Stores dimension groups as XML text in a dictionary field of the schema's entity on the view,
 * and copies each group ID onto its annotations. Every method reads the whole map from the
 * element, changes that copy and writes a new entity back. Save and Delete change the document, so
 * Revit needs an open transaction around them. Reads skip entries whose XML does not deserialize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using MideLia.CollectionExtensions;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Repository.Repositories.Interfaces;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
    /// <summary>
    /// Keeps dimension groups in the view, in the "name" map of the schema (group ID to the group
    /// as XML); each annotation of a group is marked with the same schema (group ID to the
    /// configuration name), which is what DimensionFilter lets the user pick. Deleting a group
    /// deletes its annotations from the document. One schema per kind of group (dimensions, text
    /// notes) keeps the kinds apart.
    /// </summary>
    public class DimensionGroupRepository : IRepository<DimensionGroup>
    {
        /// <summary>
        /// The dictionary field of the schema; SelectedDimensionGroupsRepository reads the same
        /// field name.
        /// </summary>
        private const string FieldName = "name";
        /// <summary>
        /// Built once for the type and reused by Serialize and Deserialize.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(DimensionGroup));

        private readonly IProvider<View> _viewProvider;
        private readonly IProvider<Schema> _schemaProvider;

        public DimensionGroupRepository(IProvider<View> viewProvider, IProvider<Schema> schemaProvider)
        {
            _viewProvider = viewProvider;
            _schemaProvider = schemaProvider;
        }

        public IEnumerable<DimensionGroup> Get()
        {
            // Deserialize gives null for broken XML and those entries are dropped, so fewer groups
            // can come back than the map holds.
            return ReadMap(_viewProvider.Provide()).Values.Select(Deserialize).Where(g => g != null).ToList();
        }

        public Maybe<DimensionGroup> Get(string key)
        {
            Guid id;
            string xml;
            // A key that is not a GUID, or has no entry, gives None instead of throwing; for
            // example "abc" gives None.
            if (!Guid.TryParse(key, out id) || !ReadMap(_viewProvider.Provide()).TryGetValue(id, out xml))
            {
                return Maybe<DimensionGroup>.None;
            }

            return Maybe<DimensionGroup>.From(Deserialize(xml));
        }

        public void Save(DimensionGroup item)
        {
            var view = _viewProvider.Provide();
            var map = ReadMap(view);
            // An entry with the same ID is replaced, not merged.
            map[item.ID] = Serialize(item);
            // WriteMap puts a new entity on the element, so the map it gets must hold every group;
            // that is why the map is read first.
            WriteMap(view, map);

            // Annotation IDs that no longer resolve to elements are skipped. Each remaining
            // annotation keeps the marks it already has for other groups.
            foreach (var annotation in item.Annotations.Select(id => view.Document.GetElement(new ElementId(id))).Where(e => e != null))
            {
                var marks = ReadMap(annotation);
                // A null ConfigName is stored as an empty string.
                marks[item.ID] = item.ConfigName ?? string.Empty;
                WriteMap(annotation, marks);
            }
        }

        public void Delete(string key)
        {
            Guid id;
            // Keys that are not GUIDs are ignored without error.
            if (Guid.TryParse(key, out id))
            {
                Delete(id);
            }
        }

        /// <summary>
        /// Removes the group and deletes its annotations still in the document.
        /// </summary>
        public void Delete(Guid id)
        {
            var view = _viewProvider.Provide();
            var map = ReadMap(view);
            string xml;
            if (!map.TryGetValue(id, out xml))
            {
                // With an unknown ID nothing is deleted and the view's map is not rewritten.
                return;
            }

            var group = Deserialize(xml);
            if (group != null)
            {
                // Only IDs that still resolve are passed to Delete: if a group lists 101 and 102
                // and the user already removed 102, only 101 is deleted.
                var existing = group.Annotations
                    .Select(i => new ElementId(i))
                    .Where(i => view.Document.GetElement(i) != null)
                    .ToList();
                if (existing.Count > 0)
                {
                    view.Document.Delete(existing);
                }
            }

            // The entry is removed even when its XML did not deserialize, so a broken entry can
            // still be cleared by its ID.
            map.Remove(id);
            WriteMap(view, map);
        }

        private IDictionary<Guid, string> ReadMap(Element element)
        {
            var entity = element.GetEntity(_schemaProvider.Provide());
            // An element without this schema gives an invalid entity, which is read as an empty
            // map.
            if (entity == null || !entity.IsValid())
            {
                return new Dictionary<Guid, string>();
            }

            // Copied into a new dictionary so callers can change it before WriteMap stores it.
            return new Dictionary<Guid, string>(entity.Get<IDictionary<Guid, string>>(FieldName) ?? new Dictionary<Guid, string>());
        }

        private void WriteMap(Element element, IDictionary<Guid, string> map)
        {
            var entity = new Entity(_schemaProvider.Provide());
            entity.Set<IDictionary<Guid, string>>(FieldName, map);
            element.SetEntity(entity);
        }

        private static string Serialize(DimensionGroup group)
        {
            using (var writer = new StringWriter())
            {
                Serializer.Serialize(writer, group);
                return writer.ToString();
            }
        }

        private static DimensionGroup Deserialize(string xml)
        {
            try
            {
                using (var reader = new StringReader(xml))
                {
                    return (DimensionGroup)Serializer.Deserialize(reader);
                }
            }
            catch (InvalidOperationException)
            {
                // XmlSerializer reports malformed XML as InvalidOperationException; callers treat
                // the null as a missing group.
                return null;
            }
        }
    }
}
