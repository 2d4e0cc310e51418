namespace MideLia.Common.Filtering.Interfaces
{
    /// <summary>
    /// A filter row as a configuration keeps it: the Name of the chosen filter (empty for an
    /// unused row), the value compared with and the combination with the row before ("And"/"Or").
    /// </summary>
    public interface IPersistedFilterWithBooleanOperation
    {
        string FilterName { get; set; }

        string Value { get; set; }

        string BooleanOperation { get; set; }
    }
}
