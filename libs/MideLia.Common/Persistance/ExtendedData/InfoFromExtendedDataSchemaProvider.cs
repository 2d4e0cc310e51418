using Autodesk.Revit.DB;
using MideLia.Common.ValueProviders.Interfaces;

namespace MideLia.Common.Persistance.ExtendedData
{
    /// <summary>
    /// Reads the object of type T that a GeneralElementSchema stored on an element. The schema
    /// comes from PersistanceSchemaProvider, which derived providers also use to write.
    /// </summary>
    public class InfoFromExtendedDataSchemaProvider<T> : IValueProvider<Element, T> where T : class
    {
        public InfoFromExtendedDataSchemaProvider(IProvider<GeneralElementSchema<T>> persistanceSchemaProvider)
        {
            PersistanceSchemaProvider = persistanceSchemaProvider;
        }

        public IProvider<GeneralElementSchema<T>> PersistanceSchemaProvider { get; set; }

        /// <summary>
        /// The stored object, or null when the element holds none (or no schema provider is set).
        /// </summary>
        public T Provide(Element element)
        {
            return PersistanceSchemaProvider?.Provide()?.ReadInfo(element);
        }
    }
}
