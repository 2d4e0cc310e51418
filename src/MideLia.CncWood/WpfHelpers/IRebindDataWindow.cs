namespace MideLia.CncWood.WpfHelpers
{
    /// <summary>
    /// A window that shows one configuration at a time and can be given another one to show.
    /// </summary>
    public interface IRebindDataWindow<T>
    {
        void BindCurrentConfig(T config);
    }
}
