using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace MideLia.Revit.FramingExtensions4D.Classes.Peristance
{
    /// <summary>
    /// The extensible storage schema the frames of a framed element are kept in: one map field of
    /// text keys to text values, a frame's XML under the key of the layer it is made in, and the
    /// list of framed layers under its own key.
    /// </summary>
    public static class WallFrameDataPerisistance
    {
        /// <summary>Identity of the schema; stored frames are found again by it.</summary>
        public static readonly Guid SchemaGuid = new Guid("9E2B6F4C-1A73-4D58-8C0E-5B7A3D2F6E19");

        public const string SchemaName = "MideLiaWallFrameData";

        /// <summary>Name of the map field (string → string).</summary>
        public const string FieldName = "WallFrameData";

        /// <summary>The schema, registered first when it is not yet.</summary>
        public static Schema GetOrCreateSchema()
        {
            var schema = Schema.Lookup(SchemaGuid);
            if (schema != null)
            {
                return schema;
            }
            using (var builder = new SchemaBuilder(SchemaGuid))
            {
                builder.SetSchemaName(SchemaName);
                builder.SetReadAccessLevel(AccessLevel.Public);
                builder.SetWriteAccessLevel(AccessLevel.Public);
                builder.SetDocumentation("Frames of a framed element, one a framed layer.");
                builder.AddMapField(FieldName, typeof(string), typeof(string));
                return builder.Finish();
            }
        }
    }
}
