using MideLia.Common.ValueProviders.Interfaces;

namespace MideLia.Common.ValueProviders.Implementations
{
    /// <summary>
    /// Provides the value it was built with, e.g. a fixed folder path.
    /// </summary>
    public class QuickProvider<T> : IProvider<T>
    {
        private readonly T _value;

        public QuickProvider(T value)
        {
            _value = value;
        }

        public T Provide()
        {
            return _value;
        }
    }
}
