namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.Enums
{
    /// <summary>
    /// Standard measurements run along the view's axes; sloped ones along a sloped structural
    /// framing member.
    /// </summary>
    public enum MeasurementCategory
    {
        Standard,
        Sloped
    }
}
