using System;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace MideLia.Revit.FramingDimensioning.Common.Factories
{
    /// <summary>
    /// Extensible Storage Schema Factory.
    /// </summary>
    public class SchemaFactory : IFactory<Schema, Guid>
    {
        private string _name;

        public SchemaFactory(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Creates a Schema with the specified Id.
        /// </summary>
        /// <param name="id">Guid Id.</param>
        /// <returns>A new schema.</returns>
        public Schema Create(Guid id)
        {
            // Map values default to string.
            return Create<string>(id);
        }

        /// <summary>
        /// Creates a Schema with the specified Id.
        /// </summary>
        /// <typeparam name="T">Format type.</typeparam>
        /// <param name="id">Guid Id.</param>
        /// <returns>A new schema.</returns>
        public Schema Create<T>(Guid id)
        {
            SchemaBuilder b = new SchemaBuilder(id);
            // Public access lets any add-in read and change the stored data.
            b.SetReadAccessLevel(AccessLevel.Public);
            b.SetWriteAccessLevel(AccessLevel.Public);

            // All schemas from one factory share the constructor's name.
            b.SetSchemaName(_name);
            // One map field, keyed by Guid, with values of type T.
            b.AddMapField("name", typeof(Guid), typeof(T));

            return b.Finish();
        }
    }
}
