// Stands in for the host's API (Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder, FieldBuilder): collects a schema's
// name, access levels and fields; Finish registers the schema.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class SchemaBuilder : IDisposable
    {
        public SchemaBuilder(Guid guid)
        {
            Guid = guid;
        }

        internal Guid Guid { get; }
        internal string Name { get; private set; }
        internal string VendorId { get; private set; } = string.Empty;
        internal string Documentation { get; private set; } = string.Empty;
        internal AccessLevel ReadAccess { get; private set; } = AccessLevel.Public;
        internal AccessLevel WriteAccess { get; private set; } = AccessLevel.Public;
        internal List<FieldBuilder> Fields { get; } = new List<FieldBuilder>();

        public SchemaBuilder SetSchemaName(string schemaName)
        {
            // Any name is stored as given; the host's SetSchemaName throws for a name that is not
            // an acceptable identifier.
            Name = schemaName;
            return this;
        }

        public SchemaBuilder SetVendorId(string vendorId)
        {
            VendorId = vendorId;
            return this;
        }

        public SchemaBuilder SetDocumentation(string documentation)
        {
            Documentation = documentation;
            return this;
        }

        public SchemaBuilder SetReadAccessLevel(AccessLevel readAccessLevel)
        {
            ReadAccess = readAccessLevel;
            return this;
        }

        public SchemaBuilder SetWriteAccessLevel(AccessLevel writeAccessLevel)
        {
            WriteAccess = writeAccessLevel;
            return this;
        }

        public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
        {
            // Name and type are taken as given; the host throws for an unacceptable field name or
            // an unsupported field type.
            return Add(new FieldBuilder(fieldName, ContainerType.Simple, null, fieldType));
        }

        public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType)
        {
            return Add(new FieldBuilder(fieldName, ContainerType.Map, keyType, valueType));
        }

        private FieldBuilder Add(FieldBuilder fieldBuilder)
        {
            if (Fields.Any(f => f.Name == fieldBuilder.Name))
            {
                throw new Exceptions.ArgumentException("The field '" + fieldBuilder.Name + "' already exists.");
            }
            Fields.Add(fieldBuilder);
            return fieldBuilder;
        }

        public bool Ready() => !string.IsNullOrEmpty(Name);

        public Schema Finish()
        {
            if (!Ready())
            {
                throw new Exceptions.InvalidOperationException("The schema has no name.");
            }
            return Schema.Register(new Schema(this));
        }

        /// <summary>
        /// Frees nothing here; the host's builder releases its native object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class FieldBuilder
    {
        internal FieldBuilder(string name, ContainerType containerType, Type keyType, Type valueType)
        {
            Name = name;
            ContainerType = containerType;
            KeyType = keyType;
            ValueType = valueType;
        }

        internal string Name { get; }
        internal ContainerType ContainerType { get; }
        internal Type KeyType { get; }
        internal Type ValueType { get; }
        internal string Documentation { get; private set; } = string.Empty;
        internal UnitType UnitType { get; private set; } = UnitType.UT_Undefined;
        internal Guid SubSchemaGuid { get; private set; }

        public FieldBuilder SetDocumentation(string documentation)
        {
            Documentation = documentation;
            return this;
        }
    }
}
