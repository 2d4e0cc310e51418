using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.FrameHost
{
    /// <summary>
    /// Lets only framed hosts of the current tool be picked: elements of the tool's host
    /// categories (walls, floors or roofs) that carry frames. Parts pass only when CheckParts is
    /// set, and then only parts that carry frames themselves. Elements whose ids are in
    /// ExcludeIDs never pass; references never pass.
    /// </summary>
    public class FramedHostObejctSelectionFilter : ISelectionFilter
    {
        private readonly bool _skipFramedHostChecking;

        /// <summary>
        /// With skipFramedHostChecking any element of the tool's host categories passes, framed or
        /// not.
        /// </summary>
        public FramedHostObejctSelectionFilter(bool skipFramedHostChecking = false)
        {
            _skipFramedHostChecking = skipFramedHostChecking;
        }

        public IEnumerable<ElementId> ExcludeIDs { get; set; }

        public bool CheckParts { get; set; }

        public bool AllowElement(Element element)
        {
            try
            {
                if (element?.Category == null)
                {
                    return false;
                }
                if (ExcludeIDs != null && ExcludeIDs.Any(id => id == element.Id))
                {
                    return false;
                }
                if (element is Part && !CheckParts)
                {
                    return false;
                }
                if (!GLOBAL_STATE.GetBuiltinCategoriesOfToolInt(CheckParts).Contains(element.Category.Id.IntegerValue))
                {
                    return false;
                }
                return _skipFramedHostChecking || new FramingHost(element).HasFrameInfo();
            }
            catch
            {
                return false;
            }
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
