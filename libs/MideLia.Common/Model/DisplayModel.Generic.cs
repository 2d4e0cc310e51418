namespace MideLia.Common.Model
{
    /// <summary>
    /// A DisplayModel carrying a value of type T; the rule editor's dimension groups are
    /// DisplayModel&lt;HashSet&lt;int&gt;&gt;, of which it shows Id and Name only.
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
