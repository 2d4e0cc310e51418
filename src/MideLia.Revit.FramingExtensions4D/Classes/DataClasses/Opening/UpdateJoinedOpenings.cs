/*
 * Defines a Revit extensible-storage schema with a fixed GUID and one string-to-string map field
 * named JoinInfo, with public read and write access. GetSchema only looks the schema up, while
 * GetOrCreateSchema builds it when the lookup finds nothing. Both return null if an exception
 * occurs. JoinedOpenig holds a list of strings.
 */
using MideLia.CollectionExtensions;
using MideLia.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections.Generic;
using System.Linq;
using System;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    public static class FrameHostJoinedOpeningsExtendedData
    {
        // Define a static variable for the ID of the schema.
        static readonly Guid s_schemaGuid = new Guid("DDBB8C87-EC25-4849-A49B-1FE1EC8BE608");

        // Define static variables for the schema name, documentation and field name.
        static readonly string _schemaName = "velrivia_Framing_JoinedOpenings";
        static readonly string _documentation = "Schema for joined openings of velrivia framing tools.";
        static readonly string _fieldName = "JoinInfo";

        // Define a readonly property for the field name.
        public static string FieldName
        {
            get { return _fieldName; }
        }

        /// <summary>
        /// Only GetOrCreateSchema calls this, after Lookup has returned null, so a schema with this
        /// GUID is built once and later calls reuse it.
        /// </summary>
        static Schema CreateSchema()
        {
            // Create the new schema.
            SchemaBuilder builder = new SchemaBuilder(s_schemaGuid);

            builder.SetReadAccessLevel(AccessLevel.Public);
            builder.SetWriteAccessLevel(AccessLevel.Public);
            builder.SetVendorId("VENDORID");
            builder.SetSchemaName(_schemaName);

            if (_documentation != null)
                builder.SetDocumentation(_documentation);

            // The map field takes string keys and string values; entities stored under this schema
            // have to use those types.
            FieldBuilder fieldBuilder = builder.AddMapField(_fieldName, typeof(string), typeof(string));
            fieldBuilder.SetDocumentation(_documentation);

            Schema newSchema = builder.Finish();
            return newSchema;
        }

        /// <summary>
        /// Returns null both when no schema with this GUID exists yet and when the lookup throws.
        /// </summary>
        public static Schema GetSchema()
        {
            try
            {

                Schema ans = Schema.Lookup(s_schemaGuid);
                return ans;
            }
            catch (Exception ex)
            {

            }
            return null;

        }

        public static Schema GetOrCreateSchema()
        {
            try
            {

                Schema ans = Schema.Lookup(s_schemaGuid);
                if (ans == null)
                {
                    ans = CreateSchema();
                }

                return ans;
            }
            catch (Exception ex)
            {

            }
            return null;

        }
    }

    /// <summary>
    /// The list is created inline, so a new instance never starts with a null JoinedOpenings.
    /// </summary>
    public class JoinedOpenig
    {
        public List<string> JoinedOpenings =new List<string>();
    }
}
