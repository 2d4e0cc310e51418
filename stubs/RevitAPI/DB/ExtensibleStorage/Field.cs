// Stands in for the host's API (Autodesk.Revit.DB.ExtensibleStorage.Field): one field of a schema.
using System;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field
    {
        internal Field(Schema schema, FieldBuilder builder)
        {
            Schema = schema;
            FieldName = builder.Name;
            ContainerType = builder.ContainerType;
            KeyType = builder.KeyType;
            ValueType = builder.ValueType;
            Documentation = builder.Documentation;
            UnitType = builder.UnitType;
            SubSchemaGUID = builder.SubSchemaGuid;
        }

        public Schema Schema { get; }
        public string FieldName { get; }
        public ContainerType ContainerType { get; }
        public Type KeyType { get; }
        public Type ValueType { get; }
        public string Documentation { get; }
        public UnitType UnitType { get; }
        public Guid SubSchemaGUID { get; }
    }
}
