using System.Windows;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers
{
    /// <summary>
    /// Opens the window centred on its owner, or on the screen when it has none.
    /// </summary>
    public class ViewPositionInitializer : IViewInitializer
    {
        public void InitializeView(Window view)
        {
            view.WindowStartupLocation = view.Owner != null
                ? WindowStartupLocation.CenterOwner
                : WindowStartupLocation.CenterScreen;
        }
    }
}
