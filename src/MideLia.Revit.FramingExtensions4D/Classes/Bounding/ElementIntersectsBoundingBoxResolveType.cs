/*
 * Choices for an element that intersects a bounding box: delete it, move it, or do nothing. Each
 * value carries a localized caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Bounding
{
    public enum ElementIntersectsBoundingBoxResolveType
    {
        [Localized("buttonDelete", "Delete")]
        Delete = 0,
        [Localized("globalCaptionMove", "Move")]
        Move = 1,
        [Localized("globalCaptionNone", "None")]
        None = 2
    }
}
