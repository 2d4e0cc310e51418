namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The suffix in each name is one more than the value.
    /// </summary>
    public enum SheetingTrimmingType
    {
        OpeningEdges_Nr1 = 0,
        SheetingEnds_Nr2 = 1,
        SheetingSides_Nr3 = 2,
        SheetingHoles_Nr4 = 3,
        SheetingHoles_Nr5 = 4,
        InternalSheatingEdges_Nr6 = 5
    }
}
