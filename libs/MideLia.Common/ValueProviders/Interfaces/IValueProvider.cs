namespace MideLia.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Supplies a value computed from an input, e.g. the elements of a document.
    /// </summary>
    public interface IValueProvider<TIn, TOut>
    {
        TOut Provide(TIn input);
    }
}
