namespace MideLia.ElementUtils
{
    /// <summary>A parameter's name and its value (double, int, string or ElementId; null when it has none).</summary>
    public class ParameterNameAndValue
    {
        public ParameterNameAndValue(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
