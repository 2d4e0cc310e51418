namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Trim categories for export edges and loops.
    /// </summary>
    public enum TrimCategoryEnum
    {
        Left = 0,
        Right = 1,
        Bottom = 2,
        Top = 3,
        InnerSideLoop = 4,
        InnerLoop = 5,
        RoundLoop = 6,
        InternalPartCurves = 7
    }
}
