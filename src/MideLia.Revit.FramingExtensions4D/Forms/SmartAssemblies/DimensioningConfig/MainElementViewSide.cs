namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// The views of an assembly's main element that can be dimensioned.
    /// </summary>
    public enum MainElementViewSide
    {
        Front,
        Side,
        Back
    }
}
