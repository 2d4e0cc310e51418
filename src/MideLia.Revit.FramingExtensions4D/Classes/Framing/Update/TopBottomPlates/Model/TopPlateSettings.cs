namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model
{
    /// <summary>
    /// The top plates (or the top cover) of a frame.
    /// </summary>
    public class TopPlateSettings : PlateSettings
    {
    }
}
