using System;
using Autodesk.Revit.DB.ExtensibleStorage;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.Revit.FramingDimensioning.Common.Factories;

namespace MideLia.Revit.FramingDimensioning.Common.Providers
{
    /// <summary>
    /// The storage schema with the given GUID: the one already registered in the session, or a new
    /// one made by SchemaFactory (a "name" map field keyed by Guid).
    /// </summary>
    public class SchemaProvider : IProvider<Schema>
    {
        private readonly Guid _id;
        private readonly string _name;

        public SchemaProvider(Guid id, string name)
        {
            _id = id;
            _name = name;
        }

        public Schema Provide()
        {
            return Schema.Lookup(_id) ?? new SchemaFactory(_name).Create(_id);
        }
    }
}
