using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters
{
    /// <summary>
    /// Lets only vertical siding boards be picked: vertical members of a frame made with a
    /// vertical siding configuration. The rule deciding whether a frame holds the element can be
    /// given; by default it is ExistInFrame. References never pass.
    /// </summary>
    public class OnlyVerticalSidingSelectionFilter : ISelectionFilter
    {
        private readonly Func<TotalFrame, Element, bool> _belongsToFrame;

        public OnlyVerticalSidingSelectionFilter()
            : this(ExistInFrame)
        {
        }

        public OnlyVerticalSidingSelectionFilter(Func<TotalFrame, Element, bool> belongsToFrame)
        {
            _belongsToFrame = belongsToFrame;
        }

        public bool AllowElement(Element element)
        {
            if (!(element is FamilyInstance))
            {
                return false;
            }
            try
            {
                var host = element.GetFramedHostObjectFromStud();
                return host != null && host.GetTotalFramesFromElement().Any(frame => frame != null && _belongsToFrame(frame, element));
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }

        /// <summary>
        /// True when the frame is a vertical siding frame and the element is one of its vertical
        /// members.
        /// </summary>
        public static bool ExistInFrame(TotalFrame frame, Element element)
        {
            if (frame == null || element == null || !frame.GetConfigurationType().IsVerticalSiding())
            {
                return false;
            }
            return frame.GetVerticalBeams(element.Document).Any(x => x.Id == element.Id);
        }
    }
}
