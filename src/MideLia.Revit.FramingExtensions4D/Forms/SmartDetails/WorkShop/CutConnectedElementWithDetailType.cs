/*
 * Chooses which elements a detail cuts, or is cut by: none, the connected element, the detail
 * itself, the connected element's host, the elements around it, the host and connected element
 * with nested solids, everything except the host and connected element, or walls, floors and
 * roofs. Each member has a LocalizationKey pair, and None is 0, the default.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    public enum CutConnectedElementWithDetailType
    {
        [LocalizationKey("cNone", "--None--")]
        None,
        [LocalizationKey("cLabelCutConnectedElementWithDetail", "Cut Connected Element")]
        CutConnectedElementWithDetails,
        [LocalizationKey("cLabelCutDetailWithConnectedElement", "Cut Detail")]
        CutDetailWithConnectedElement,
        [LocalizationKey("cLabelCutConnectedElementsHost", "Cut Connected Element Host")]
        CutConnectedElementsHostWidthDetail,
        [LocalizationKey("cLabelCutAllAroundElementsIntersectingDetail", "Cut by Connected Element")]
        CutAllAroundElementsIntersectingDetail,
        [LocalizationKey("cLabelCutHostAndConnectedElementWithDetailsNestedSolids", "Cut Host and Connected Element with Nested Detail Solids")]
        CutHostAndConnectedElementWithDetailsNestedSolids,
        [LocalizationKey("CutAllExceptConnectedElementAndHost", "Cut all Except Host and Connected Element")]
        CutAllWithDetailExceptConnectedElementAndHost,
        [LocalizationKey("cLabelCutWallFloorRoofAroundDetail", "Cut Wall\\Floor\\Roof")]
        CutWallFloorRoof,
    }
}
