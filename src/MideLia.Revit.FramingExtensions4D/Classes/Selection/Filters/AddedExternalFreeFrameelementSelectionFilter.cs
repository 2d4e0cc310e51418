using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets only external elements that were added to a frame be picked: elements tagged with a
    /// framed host whose frame lists them among its added external elements. References never
    /// pass.
    /// </summary>
    public class AddedExternalFreeFrameelementSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            return GetFrame(element) != null;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        /// <summary>
        /// The frame of the element's framed host that holds it as an added external element, or
        /// null.
        /// </summary>
        public TotalFrame GetFrame(Element element)
        {
            if (!(element is FamilyInstance))
            {
                return null;
            }
            try
            {
                var host = element.GetFramedHostObjectFromStud();
                return host?.GetTotalFramesFromElement().FirstOrDefault(frame =>
                    frame?.ExternalAdditionalFrameElements?.AddedExternalFrameElements?.CopiedFrameElements
                        .Any(x => x.ElementUid == element.UniqueId) == true);
            }
            catch
            {
                return null;
            }
        }
    }
}
