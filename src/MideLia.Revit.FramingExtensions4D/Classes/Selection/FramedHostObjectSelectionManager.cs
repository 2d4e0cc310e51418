using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Selection.FrameHost;

namespace MideLia.Revit.FramingExtensions4D.Classes.Selection
{
    /// <summary>
    /// Turns what the user selected, frame members or framed hosts, into the framed hosts with
    /// their frames that a command works on.
    /// </summary>
    public static class FramedHostObjectSelectionManager
    {
        /// <summary>
        /// The framed hosts of the selected elements, each once, in the order first met. The
        /// elements are the current selection when it holds any framed host or frame member,
        /// otherwise (with promptWhenNothingPreselected) the ones the user picks, asked with
        /// message. A picked host brings all its frames. A picked member brings its host with the
        /// member's frame only (onlyFramesOfPickedMembers), or with all its frames. A part is a
        /// host only with includeParts. With singleHost only the first host is kept; with
        /// clearSelection the selection is emptied afterwards. Nothing picked, or a cancelled
        /// pick, gives an empty list.
        /// </summary>
        public static List<WallAndFrames> GetHostsAndFramesFromStudOrHost(Document doc, UIDocument uiDoc, string message,
            bool onlyFramesOfPickedMembers = true, bool includeParts = true, bool promptWhenNothingPreselected = true,
            bool singleHost = false, bool clearSelection = false)
        {
            var result = new List<WallAndFrames>();
            if (doc == null || uiDoc == null)
            {
                return result;
            }

            var hostFilter = new FramedHostObejctSelectionFilter { CheckParts = includeParts };
            var filter = new HostOrFrameMemberFilter(hostFilter);

            var elements = uiDoc.Selection.GetElementIds()
                .Select(doc.GetElement)
                .Where(filter.AllowElement)
                .ToList();
            if (!elements.Any() && promptWhenNothingPreselected)
            {
                try
                {
                    elements = uiDoc.Selection.PickObjects(ObjectType.Element, filter, message)
                        .Select(doc.GetElement)
                        .Where(x => x != null)
                        .ToList();
                }
                catch (OperationCanceledException)
                {
                    elements = new List<Element>();
                }
            }

            foreach (var element in elements)
            {
                if (hostFilter.AllowElement(element))
                {
                    var host = new FramingHost(element);
                    var entry = GetOrAdd(result, host);
                    host.GetTotalFramesFromElement().ForEach(entry.AddFrame);
                }
                else
                {
                    var host = element.GetFramedHostObjectFromStud();
                    if (host == null)
                    {
                        continue;
                    }
                    var entry = GetOrAdd(result, host);
                    if (onlyFramesOfPickedMembers)
                    {
                        entry.AddFrame(ExtractFrameRelatedDataFromElement.GetFrameOfStud(entry.FrameHost, element));
                    }
                    else
                    {
                        entry.FrameHost.GetTotalFramesFromElement().ForEach(entry.AddFrame);
                    }
                }
                if (singleHost && result.Count > 0)
                {
                    break;
                }
            }

            if (clearSelection)
            {
                uiDoc.Selection.SetElementIds(new List<ElementId>());
            }

            // Hosts whose frames could not be read are left out.
            return result.Where(x => x.Frames.Any()).ToList();
        }

        private static WallAndFrames GetOrAdd(List<WallAndFrames> hosts, FramingHost host)
        {
            var entry = hosts.FirstOrDefault(x => x.FrameHost.DirectFrameHost.Id == host.DirectFrameHost.Id);
            if (entry == null)
            {
                entry = new WallAndFrames(host);
                hosts.Add(entry);
            }
            return entry;
        }

        /// <summary>
        /// Passes framed hosts (as the host filter says) and frame members (elements carrying stud
        /// data).
        /// </summary>
        private class HostOrFrameMemberFilter : ISelectionFilter
        {
            private readonly ISelectionFilter _hostFilter;

            public HostOrFrameMemberFilter(ISelectionFilter hostFilter)
            {
                _hostFilter = hostFilter;
            }

            public bool AllowElement(Element element)
            {
                if (element == null)
                {
                    return false;
                }
                if (_hostFilter.AllowElement(element))
                {
                    return true;
                }
                try
                {
                    return StudInfo.HasStudInfo(element);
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
}
