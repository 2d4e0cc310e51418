using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Lets the user pick one stud of a frame and finds its host and frame.
    /// </summary>
    public static class StudSelectionManager
    {
        /// <summary>
        /// The picked stud, with its host and the frame holding it in wallWithFrame (null for both
        /// when nothing is picked or the stud belongs to no frame).
        /// </summary>
        public static FamilyInstance GetSingleStud(UIDocument uiDoc, out WallAndFrames wallWithFrame, string prompt = null)
        {
            wallWithFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out FamilyInstance stud, prompt,
                new FrameMemberFilter());
            return wallWithFrame == null ? null : stud;
        }

        /// <summary>Accepts family instances placed by framing (they carry a framed host).</summary>
        private class FrameMemberFilter : ISelectionFilter
        {
            public bool AllowElement(Element element)
            {
                return element is FamilyInstance && element.GetFramedHostObjectFromStud() != null;
            }

            public bool AllowReference(Reference reference, XYZ position)
            {
                return false;
            }
        }
    }
}
