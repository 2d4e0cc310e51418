// Stands in for the host's API (Autodesk.Revit.DB.ExtensibleStorage.Schema, AccessLevel, ContainerType): a named set
// of fields, registered for the session by its GUID.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Schema
    {
        private static readonly Dictionary<Guid, Schema> Registry = new Dictionary<Guid, Schema>();
        private readonly List<Field> _fields = new List<Field>();

        internal Schema(SchemaBuilder builder)
        {
            GUID = builder.Guid;
            SchemaName = builder.Name;
            foreach (var fieldBuilder in builder.Fields)
            {
                _fields.Add(new Field(this, fieldBuilder));
            }
        }

        public Guid GUID { get; }
        public string SchemaName { get; }

        public static Schema Lookup(Guid guid)
        {
            lock (Registry)
            {
                return Registry.TryGetValue(guid, out var schema) ? schema : null;
            }
        }

        internal static Schema Register(Schema schema)
        {
            lock (Registry)
            {
                if (Registry.ContainsKey(schema.GUID))
                {
                    throw new Exceptions.ArgumentException("A schema with this GUID already exists.");
                }
                Registry[schema.GUID] = schema;
                return schema;
            }
        }

        public Field GetField(string fieldName)
        {
            return _fields.FirstOrDefault(f => f.FieldName == fieldName);
        }
    }

    public enum AccessLevel
    {
        Public = 1,
        Vendor = 2,
        Application = 3,
    }

    public enum ContainerType
    {
        Simple = 0,
        Array = 1,
        Map = 2,
    }
}
