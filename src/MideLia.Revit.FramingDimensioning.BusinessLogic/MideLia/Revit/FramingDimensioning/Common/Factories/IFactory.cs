namespace MideLia.Revit.FramingDimensioning.Common.Factories
{
    /// <summary>
    /// Makes a TResult from a TInput, e.g. a storage schema from its GUID or a configuration from
    /// its name.
    /// </summary>
    public interface IFactory<TResult, TInput>
    {
        TResult Create(TInput input);
    }
}
