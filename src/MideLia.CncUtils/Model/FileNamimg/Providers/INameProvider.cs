namespace MideLia.CncUtils.Model.FileNamimg.Providers
{
    /// <summary>
    /// Gives the name an item is exported under (for example the file name of a framed host,
    /// without extension).
    /// </summary>
    public interface INameProvider<in T>
    {
        string Provide(T item);
    }
}
