namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    /// <summary>
    /// The bottom plates (or the bottom pad) of a frame.
    /// </summary>
    public class BottomPlateSettings : PlateSettings
    {
    }
}
