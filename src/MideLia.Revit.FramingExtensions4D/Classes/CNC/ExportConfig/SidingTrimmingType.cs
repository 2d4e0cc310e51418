/*
 * Siding trimming kinds for CNC export settings. The edge and end names hold 0 to 5 and the frame
 * and opening contour trimmings run from 6 to 11, so no values collide; OpeningTopEdge_Nr1 is the
 * zero default.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum SidingTrimmingType
    {
        // The trimmings the CNC export (MideLia.CncWood) configures for siding layers.
        BottomFramesTrimming = 6,
        SideFramesTrimming = 7,
        DistanceFromNearesEdgeFramesTrimming = 8,
        OpeningLeftSideContourTrimming = 9,
        OpeningTopSideContourTrimming = 10,
        OpeningBottomSideContourTrimming = 11,

        OpeningTopEdge_Nr1 = 0,
        OpeningSideEdges_Nr2 = 1,
        OpeningBottomEdge_Nr3 = 2,
        VerticalPanelTopEnd_Nr4 = 3,
        VerticalPanelBottomEnd_Nr5 = 4,
        HorizontalPanelEnds = 5
    }
}
