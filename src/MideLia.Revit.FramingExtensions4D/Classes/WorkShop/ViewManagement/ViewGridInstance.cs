namespace MideLia.Revit.FramingExtensions4D.Classes.WorkShop.ViewManagement
{
    /// <summary>
    /// A grid annotation placed in a view, with the model grid it annotates.
    /// </summary>
    public class ViewGridInstance
    {
        public PersistableElement GridInModel { get; set; }

        public PersistableElement GridAnnotationInView { get; set; }
    }
}
