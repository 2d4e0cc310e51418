namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig
{
    /// <summary>
    /// Where the dimension lines of an element are placed: on the top and left sides, or with no
    /// placement rule.
    /// </summary>
    public enum DimensionPositioningRules
    {
        TopLeft,
        NoRule
    }
}
