namespace MideLia.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Stores a value on a target, e.g. data on an element. Returns whether it was stored.
    /// </summary>
    public interface IValueSetter<TTarget, TValue>
    {
        bool SetValue(TTarget target, TValue value);
    }
}
