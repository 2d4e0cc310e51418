using MideLia.Utilities.SerializationUtils;

namespace MideLia.Utility
{
    /// <summary>
    /// A bag of named settings that XmlSerializer can store with the object holding it. A value
    /// set with SetSerializedSetting is kept as its XML text, so any XML-serializable type can be
    /// stored, and read back with GetSerializedSetting of the same type.
    /// </summary>
    public class AdditionalSerializableSettingsBase
    {
        public SerializableDictionary<string, object> Settings { get; set; } = new SerializableDictionary<string, object>();

        /// <summary>
        /// Stores value under key as XML text, replacing any earlier value of that key. A null
        /// value removes the key.
        /// </summary>
        public void SetSerializedSetting<T>(string key, T value)
        {
            if (Settings == null)
            {
                Settings = new SerializableDictionary<string, object>();
            }

            if (value == null)
            {
                Settings.Remove(key);
                return;
            }

            Settings[key] = Serializer.SerializeXml(value);
        }

        /// <summary>
        /// The value stored under key, or default(T) when the key is missing or its text is not a
        /// T.
        /// </summary>
        public T GetSerializedSetting<T>(string key)
        {
            T value;
            return GetSerializedSetting(key, out value) ? value : default(T);
        }

        /// <summary>
        /// Reads the value stored under key into value; false (and default(T)) when the key is
        /// missing or its text is not a T.
        /// </summary>
        public bool GetSerializedSetting<T>(string key, out T value)
        {
            value = default(T);
            object stored;
            if (Settings == null || key == null || !Settings.TryGetValue(key, out stored) || stored == null)
            {
                return false;
            }

            var read = Serializer.DeserializeXml(stored.ToString(), typeof(T), true);
            if (read is T typed)
            {
                value = typed;
                return true;
            }
            return false;
        }
    }
}
