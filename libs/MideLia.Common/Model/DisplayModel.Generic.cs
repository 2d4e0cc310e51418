namespace MideLia.Common.Model
{
    /// <summary>
    /// A DisplayModel carrying a value, e.g. a dimension group with the ids of its elements.
    /// </summary>
    public class DisplayModel<T> : DisplayModel
    {
        public DisplayModel()
        {
        }

        public DisplayModel(string id, string name, T value) : base(id, name)
        {
            Value = value;
        }

        public T Value { get; set; }
    }
}
