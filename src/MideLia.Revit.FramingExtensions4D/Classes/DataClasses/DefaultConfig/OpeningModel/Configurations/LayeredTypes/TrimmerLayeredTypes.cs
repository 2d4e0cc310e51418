namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// The trimmer layers beside an opening, first next to the opening.
    /// </summary>
    public class TrimmerLayeredTypes<T> : LayeredTypes<T> where T : SerializedType
    {
        public TrimmerLayeredTypes()
        {
        }
    }
}
