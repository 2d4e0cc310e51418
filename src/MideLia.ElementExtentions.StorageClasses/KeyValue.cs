namespace MideLia.ElementExtentions.StorageClasses
{
    /// <summary>
    /// One choice of a list: the key that is stored and the text that is shown, with an optional
    /// description.
    /// </summary>
    public class KeyValue
    {
        public KeyValue()
        {
        }

        public KeyValue(string key, string value, string description)
        {
            Key = key;
            Value = value;
            Description = description;
        }

        public string Key { get; set; }

        public string Value { get; set; }

        public string Description { get; set; }

        public override string ToString()
        {
            return Value ?? Key ?? string.Empty;
        }
    }
}
