using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    /// <summary>
    /// The element whose frame is being built, for the framing type lookups made while it is.
    /// </summary>
    public static class FramingSymbolUtils
    {
        /// <summary>
        /// The frame host of the updater made last (the element the frames are stored on).
        /// </summary>
        public static Element CurrentFrameHost { get; set; }
    }
}
