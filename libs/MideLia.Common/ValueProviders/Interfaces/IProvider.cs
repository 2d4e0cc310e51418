namespace MideLia.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Supplies a value that needs no input, e.g. the current view or a storage schema.
    /// </summary>
    public interface IProvider<T>
    {
        T Provide();
    }
}
