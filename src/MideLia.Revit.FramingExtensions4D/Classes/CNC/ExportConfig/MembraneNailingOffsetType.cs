/*
 * Reference for the membrane nailing offset: the top edge or a vertical edge.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    public enum MembraneNailingOffsetType
    {
        FromTopEdge_Nr1 = 0,
        VerticalEdge_Nr2 = 1
    }
}
