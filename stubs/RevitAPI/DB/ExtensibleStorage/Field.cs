// Stands in for the host's API (Autodesk.Revit.DB.ExtensibleStorage.Field): one field of a schema.

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Field
    {
        internal Field(Schema schema, FieldBuilder builder)
        {
            Schema = schema;
            FieldName = builder.Name;
        }

        public Schema Schema { get; }
        public string FieldName { get; }
    }
}
