namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes
{
    /// <summary>
    /// The trimmer layers above the header or below the sill of an opening.
    /// </summary>
    public class TopBottomTrimmerLayeredTypes<T> : TrimmerLayeredTypes<T> where T : SerializedType
    {
        public TopBottomTrimmerLayeredTypes()
        {
        }
    }
}
