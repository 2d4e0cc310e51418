namespace MideLia.Repository.Common
{
    /// <summary>
    /// An object read from a file, with the path of that file, so it can be written back or
    /// deleted where it came from. FilePath is empty for an object that was not read from disk.
    /// </summary>
    public class DeserializedObjectFromFile<T>
    {
        public DeserializedObjectFromFile(T item, string filePath)
        {
            Item = item;
            FilePath = filePath ?? string.Empty;
        }

        public T Item { get; set; }

        public string FilePath { get; private set; }
    }
}
