namespace MideLia.Revit.FramingExtensions4D.Classes.Library
{
    /// <summary>
    /// One entry of a selectable list kept in a configuration (e.g. a chosen export folder).
    /// Public parameterless constructor and settable Item so the configuration serializer can
    /// write and read it.
    /// </summary>
    public class SelectItemModel<T>
    {
        public SelectItemModel()
        {
        }

        public SelectItemModel(T item)
        {
            Item = item;
        }

        public T Item { get; set; }

        public override string ToString()
        {
            return Item?.ToString() ?? string.Empty;
        }
    }
}
