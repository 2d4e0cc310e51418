using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts
{
    public static class PartResetManager
    {
        /// <summary>
        /// Excludes every part made from the framed host, so the frame shows in their place.
        /// </summary>
        public static void HideParts(FramingHost frameHost)
        {
            Document doc = frameHost.Document;
            foreach (ElementId partId in PartUtils.GetAssociatedParts(doc, frameHost.ParentHost.Id, false, true))
            {
                if (doc.GetElement(partId) is Part part)
                {
                    part.Excluded = true;
                }
            }
        }
    }
}
