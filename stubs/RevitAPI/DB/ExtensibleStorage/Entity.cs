// Stands in for the host's API (Autodesk.Revit.DB.ExtensibleStorage.Entity): field values of one schema, kept in memory.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
    public class Entity
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        /// <summary>An invalid entity (no schema), as returned for elements without one.</summary>
        public Entity()
        {
        }

        public Entity(Schema schema)
        {
            Schema = schema ?? throw new Exceptions.ArgumentNullException(nameof(schema));
        }

        public Entity(Entity other)
        {
            Schema = other.Schema;
            foreach (var pair in other._values)
            {
                _values[pair.Key] = CopyValue(pair.Value);
            }
        }

        public Schema Schema { get; }

        public bool IsValid() => Schema != null;

        internal Entity Copy() => new Entity(this);

        public T Get<T>(string fieldName)
        {
            return Get<T>(FieldOf(fieldName));
        }

        public T Get<T>(Field field)
        {
            // Neither T nor the field's schema is checked here, unlike the host's Get, which
            // throws for a field of another schema or for a type that does not match the field.
            if (_values.TryGetValue(field.FieldName, out var value))
            {
                return (T)CopyValue(value);
            }
            return (T)EmptyValue(typeof(T));
        }

        public void Set<T>(string fieldName, T value)
        {
            Set(FieldOf(fieldName), value);
        }

        public void Set<T>(Field field, T value)
        {
            if (field.Schema != Schema)
            {
                throw new Exceptions.ArgumentException("The field belongs to another schema.");
            }
            // The value's type is not checked against the field here, and no unit is asked for;
            // the host's Set throws on a mismatched type and needs the unit overload for fields
            // that carry a spec.
            _values[field.FieldName] = CopyValue(value);
        }

        private Field FieldOf(string fieldName)
        {
            if (Schema == null)
            {
                throw new Exceptions.InvalidOperationException("The entity is not valid.");
            }
            return Schema.GetField(fieldName) ?? throw new Exceptions.ArgumentException("The schema has no field '" + fieldName + "'.");
        }

        /// <summary>An unset container field reads as an empty container; other fields as their default.</summary>
        private static object EmptyValue(Type type)
        {
            if (type == typeof(string))
            {
                return string.Empty;
            }
            if (type.IsGenericType)
            {
                var definition = type.GetGenericTypeDefinition();
                var args = type.GetGenericArguments();
                if (definition == typeof(IDictionary<,>))
                {
                    return Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(args));
                }
                if (definition == typeof(IList<>))
                {
                    return Activator.CreateInstance(typeof(List<>).MakeGenericType(args));
                }
            }
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }

        /// <summary>Containers are stored and handed out as copies, like the host's storage.</summary>
        private static object CopyValue(object value)
        {
            if (value == null || value is string)
            {
                return value;
            }
            var type = value.GetType();
            if (value is IDictionary dictionary && type.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(type.GetGenericArguments()));
                foreach (DictionaryEntry entry in dictionary)
                {
                    copy.Add(entry.Key, entry.Value);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(type.GetGenericArguments()));
                foreach (var item in list)
                {
                    copy.Add(item);
                }
                return copy;
            }
            return value;
        }
    }
}
