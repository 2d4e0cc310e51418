namespace MideLia.CommonControls
{
    /// <summary>
    /// Made by windows before InitializeComponent so that the library of the common controls is
    /// loaded when their XAML names its controls. The controls are part of the add-in's own
    /// assembly now, which is loaded already, so making one has no further effect.
    /// </summary>
    public class CommonControlsHack
    {
    }
}
