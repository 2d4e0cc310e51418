using System.Collections.Generic;

namespace MideLia.Common.ValueProviders.Interfaces
{
    /// <summary>
    /// Picks one item of a collection, e.g. the configuration to select first. Returns null when
    /// it has no choice.
    /// </summary>
    public interface ICollectionItemProvider<T>
    {
        T Provide(IEnumerable<T> items);
    }
}
