/*
 * How noggings are placed: not diagonally, diagonally on all segments, parallel to sloped plates
 * or joists, or diagonally only on horizontal segments, each with a Localized caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings
{
    public enum DiagonalNoggingPlacementType
    {
        [Localized("globalCaptionDiagonalNoggingPlacementNone", "None")]None,
        [Localized("globalCaptionDiagonalNoggingPlacementAll", "Place diagonally on all segments")]All,
        [Localized("globalCaptionDiagonalNoggingPlacementOnlySloped", "Place parallel to top/bottom sloped plates/joists")]OnlySloped,
        [Localized("globalCaptionDiagonalNoggingPlacementOnlyHorizontal", "Place diagonally only on horizontal segments")]OnlyHorizontal
    }
}
