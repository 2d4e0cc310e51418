/*
 * Wraps a second selection filter, built once in the constructor from the skip flag, excluded IDs
 * and part-checking option, and hands every element and reference test to it unchanged.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection.FrameHost
{
    public class FramedHostObjectSelectionFilter : ISelectionFilter
    {
        private readonly ISelectionFilter _filter;

        public FramedHostObjectSelectionFilter(bool skipFramedHostChecking = false,
            IEnumerable<ElementId> excludeIDs = null, bool checkPartsForFrame = false)
        {
            // The options are set only here, and _filter is readonly, so they stay fixed for the
            // life of this wrapper.
            _filter = new FramedHostObejctSelectionFilter(skipFramedHostChecking)
            {
                ExcludeIDs = excludeIDs,
                CheckParts = checkPartsForFrame
            };
        }

        public bool AllowElement(Element element)
        {
            return _filter.AllowElement(element);
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return _filter.AllowReference(refer, point);
        }
    }
}
