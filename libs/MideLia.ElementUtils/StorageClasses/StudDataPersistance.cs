using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace MideLia.ElementUtils.StorageClasses
{
    /// <summary>
    /// The extensible storage schema that keeps a frame member's link data on the element: one
    /// map field of text keys to text values (e.g. "StudInfo" holding the member's XML record).
    /// </summary>
    public static class StudDataPersistance
    {
        /// <summary>Identity of the schema; data stored under it is found again by it.</summary>
        public static readonly Guid SchemaGuid = new Guid("5C7A2E1B-8D43-4F6A-9B12-3E0F6D7C4A81");

        public const string SchemaName = "MideLiaStudData";

        /// <summary>Name of the map field (string → string).</summary>
        public const string FieldName = "StudData";

        /// <summary>The schema when it is registered already, otherwise null (reading never registers it).</summary>
        public static Schema GetSchema()
        {
            return Schema.Lookup(SchemaGuid);
        }

        /// <summary>The schema, registered first when it is not yet.</summary>
        public static Schema GetOrCreateSchema()
        {
            var schema = Schema.Lookup(SchemaGuid);
            if (schema != null)
                return schema;
            using (var builder = new SchemaBuilder(SchemaGuid))
            {
                builder.SetSchemaName(SchemaName);
                builder.SetReadAccessLevel(AccessLevel.Public);
                builder.SetWriteAccessLevel(AccessLevel.Public);
                builder.SetDocumentation("Link data of framing members (stud, frame, opening).");
                builder.AddMapField(FieldName, typeof(string), typeof(string));
                return builder.Finish();
            }
        }
    }
}
