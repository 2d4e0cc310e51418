/*
 * Sheathing trimming kinds for CNC export settings. The numbered names hold 0 to 5 and the named
 * trimmings run from 6 to 16, so every value is distinct and a stored integer maps back to exactly
 * one name.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SheetingTrimmingType
    {
        // The trimmings the CNC export (MideLia.CncWood) configures per sheathing layer.
        MainContour = 6,
        Left = 7,
        Bottom = 8,
        InnerAreas = 9,
        InnerBounds = 10,
        RoundAreas = 11,
        InsideBorders = 12,
        FrameElementPartsIntersectionContourTrimming = 13,
        FrameElementFaceSideContourTrimming = 14,
        FrameElementIntersectionFacesContourTrimming = 15,
        IsolatedSheetingPartsEdgesTrimming = 16,

        OpeningEdges_Nr1 = 0,
        SheetingEnds_Nr2 = 1,
        SheetingSides_Nr3 = 2,
        SheetingHoles_Nr4 = 3,
        SheetingHoles_Nr5 = 4,
        InternalSheatingEdges_Nr6 = 5
    }
}
