using System.Reflection;

namespace MideLia.ElementUtils.ReflectionUtils
{
    /// <summary>Copying object state by reflection.</summary>
    public static class ReflectionUtils
    {
        /// <summary>
        /// Copies the values of every public instance property that can be both read and written,
        /// and of every public instance field, from source to target. Values are copied as they
        /// are (reference-type values are shared, not cloned). Nothing happens when either is
        /// null; when the types differ only the members of target's type that source's type
        /// also has are copied.
        /// </summary>
        public static void CloneObject(object target, object source)
        {
            if (target == null || source == null)
                return;
            var targetType = target.GetType();
            var sourceType = source.GetType();
            foreach (var property in targetType.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanWrite || property.GetIndexParameters().Length > 0 || property.GetSetMethod() == null)
                    continue;
                var sourceProperty = sourceType.GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                if (sourceProperty == null || !sourceProperty.CanRead || sourceProperty.GetIndexParameters().Length > 0)
                    continue;
                if (!property.PropertyType.IsAssignableFrom(sourceProperty.PropertyType))
                    continue;
                property.SetValue(target, sourceProperty.GetValue(source, null), null);
            }
            foreach (var field in targetType.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (field.IsInitOnly)
                    continue;
                var sourceField = sourceType.GetField(field.Name, BindingFlags.Public | BindingFlags.Instance);
                if (sourceField == null || !field.FieldType.IsAssignableFrom(sourceField.FieldType))
                    continue;
                field.SetValue(target, sourceField.GetValue(source));
            }
        }
    }
}
