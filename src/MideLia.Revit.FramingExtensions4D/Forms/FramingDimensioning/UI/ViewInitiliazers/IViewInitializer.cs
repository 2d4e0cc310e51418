using System.Windows;

namespace MideLia.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewInitiliazers
{
    /// <summary>
    /// Prepares a window before it is shown, e.g. where it opens.
    /// </summary>
    public interface IViewInitializer
    {
        void InitializeView(Window view);
    }
}
