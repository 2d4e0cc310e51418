namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// Where the dimension lines of rebars are placed: none, top and left, or bottom and right.
    /// </summary>
    public enum RebarDimensionPositioningRules
    {
        None,
        TopLeftRule,
        BottomRight
    }
}
