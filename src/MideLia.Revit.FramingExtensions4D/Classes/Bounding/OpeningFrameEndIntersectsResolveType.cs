/*
 * Chooses which elements are deleted where an opening meets a frame end: the frame-end elements or
 * the opening elements.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Bounding
{
    public enum OpeningFrameEndIntersectsResolveType
    {
        [Localized("buttonDeletexx", "Delete Frame End Elements")]
        DeleteFrameEnd = 0,
        [Localized("buttonDeletexx", "Delete Opening Elements")]
        DeleteOpeningElements = 1
    }
}
