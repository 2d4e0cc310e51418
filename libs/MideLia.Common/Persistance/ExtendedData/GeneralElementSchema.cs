using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Common.Persistance.ExtendedData
{
    /// <summary>
    /// Stores an object of type T on elements through the host's extensible storage: one schema
    /// (found by its GUID, or built on first use) with one text field that holds the object as XML.
    /// </summary>
    public class GeneralElementSchema<T> where T : class
    {
        private readonly Guid _schemaGuid;
        private readonly string _schemaName;
        private readonly string _documentation;
        private readonly string _fieldName;

        public GeneralElementSchema(Guid schemaGuid, string schemaName, string documentation, string fieldName)
        {
            _schemaGuid = schemaGuid;
            _schemaName = schemaName;
            _documentation = documentation;
            _fieldName = fieldName;
        }

        /// <summary>
        /// Writes info to element, replacing what this schema held there.
        /// </summary>
        public void SaveInfo(Element element, T info)
        {
            var entity = new Entity(GetOrCreateSchema());
            entity.Set(_fieldName, Serializer.SerializeXml(info));
            element.SetEntity(entity);
        }

        /// <summary>
        /// The object stored on element, or null when the element holds none or it cannot be
        /// read as T.
        /// </summary>
        public T ReadInfo(Element element)
        {
            var schema = Schema.Lookup(_schemaGuid);
            if (schema == null || element == null)
            {
                return null;
            }

            var entity = element.GetEntity(schema);
            if (entity == null || !entity.IsValid())
            {
                return null;
            }

            var xml = entity.Get<string>(_fieldName);
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            return Serializer.DeserializeXml(xml, typeof(T), true) as T;
        }

        /// <summary>
        /// Removes what this schema stored on element; an element without it is left as it is.
        /// </summary>
        public void DeleteAllFrom(Element element)
        {
            var schema = Schema.Lookup(_schemaGuid);
            if (schema != null && element != null)
            {
                element.DeleteEntity(schema);
            }
        }

        private Schema GetOrCreateSchema()
        {
            var schema = Schema.Lookup(_schemaGuid);
            if (schema != null)
            {
                return schema;
            }

            var builder = new SchemaBuilder(_schemaGuid);
            builder.SetSchemaName(_schemaName);
            builder.SetDocumentation(_documentation);
            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.AddSimpleField(_fieldName, typeof(string));
            return builder.Finish();
        }
    }
}
