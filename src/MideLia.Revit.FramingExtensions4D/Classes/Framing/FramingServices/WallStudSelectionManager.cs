using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// A framed host with the picked frame members grouped by the frame that holds them.
    /// </summary>
    public class FramedHostWithStuds
    {
        public FramedHostWithStuds(FramingHost frameHost)
        {
            FrameHost = frameHost;
        }

        public FramingHost FrameHost { get; }

        /// <summary>The picked members of each frame of the host (Item2 is the frame).</summary>
        public List<Tuple<List<FamilyInstance>, TotalFrame>> StudsInFrames { get; } =
            new List<Tuple<List<FamilyInstance>, TotalFrame>>();
    }

    /// <summary>
    /// Lets the user pick frame members (studs, noggings, sidings...) and finds the framed hosts
    /// and frames they belong to.
    /// </summary>
    public static class WallStudSelectionManager
    {
        /// <summary>
        /// Asks for one member (or several with allowMultiselection; the current selection is
        /// taken instead when usePreSelection is set and something is selected) and groups the
        /// picked members by host and frame. belongsToFrame decides which frame of the host holds
        /// a member; by default it is the frame that has the member among its beams. Members of no
        /// frame are dropped. Cancelling the pick gives an empty list.
        /// </summary>
        public static List<FramedHostWithStuds> GetSelectedStudsWithFramePairs(UIDocument uiDoc, ISelectionFilter filter,
            string prompt, Func<TotalFrame, Element, bool> belongsToFrame = null, bool usePreSelection = false,
            bool allowMultiselection = false)
        {
            var result = new List<FramedHostWithStuds>();
            if (uiDoc == null)
            {
                return result;
            }
            Document doc = uiDoc.Document;
            List<FamilyInstance> picked = Pick(uiDoc, filter, prompt, usePreSelection, allowMultiselection);
            // The frames of each host are read once, so members of one frame share one frame object.
            var framesOfHost = new Dictionary<string, List<TotalFrame>>();

            foreach (FamilyInstance member in picked)
            {
                FramingHost host = member.GetFramedHostObjectFromStud();
                if (host == null)
                {
                    continue;
                }
                if (!framesOfHost.TryGetValue(host.UniqueId, out List<TotalFrame> frames))
                {
                    try
                    {
                        frames = host.GetTotalFramesFromElement();
                    }
                    catch
                    {
                        frames = new List<TotalFrame>();
                    }
                    framesOfHost[host.UniqueId] = frames;
                }
                TotalFrame frame = belongsToFrame != null
                    ? frames.FirstOrDefault(x => x != null && belongsToFrame(x, member))
                    : frames.FirstOrDefault(x => x != null && HasBeam(x, doc, member));
                if (frame == null)
                {
                    continue;
                }

                FramedHostWithStuds hostEntry = result.FirstOrDefault(x => x.FrameHost.UniqueId == host.UniqueId);
                if (hostEntry == null)
                {
                    hostEntry = new FramedHostWithStuds(host);
                    result.Add(hostEntry);
                }
                var frameEntry = hostEntry.StudsInFrames.FirstOrDefault(x => ReferenceEquals(x.Item2, frame));
                if (frameEntry == null)
                {
                    frameEntry = Tuple.Create(new List<FamilyInstance>(), frame);
                    hostEntry.StudsInFrames.Add(frameEntry);
                }
                if (frameEntry.Item1.All(x => x.Id != member.Id))
                {
                    frameEntry.Item1.Add(member);
                }
            }
            return result;
        }

        /// <summary>
        /// Asks for one frame member and returns its host with the frame holding it (with
        /// onlyFrameOfPickedElement false, with all the host's frames). Null when nothing is picked
        /// or the member belongs to no frame.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, bool onlyFrameOfPickedElement = true)
        {
            return GetSingleFrameFromStud(uiDoc, out _, null, null, onlyFrameOfPickedElement);
        }

        /// <summary>
        /// Asks for one member accepted by the filter and returns its host with the frame holding
        /// it; the picked member is given back.
        /// </summary>
        public static WallAndFrames GetSingleFrameFromStud(UIDocument uiDoc, out FamilyInstance picked, string prompt,
            ISelectionFilter filter, bool onlyFrameOfPickedElement = true)
        {
            picked = Pick(uiDoc, filter, prompt, false, false).FirstOrDefault();
            if (picked == null)
            {
                return null;
            }
            FramingHost host = picked.GetFramedHostObjectFromStud();
            if (host == null)
            {
                return null;
            }
            if (onlyFrameOfPickedElement)
            {
                TotalFrame frame = ExtractFrameRelatedDataFromElement.GetFrameOfStud(host, picked);
                return frame == null ? null : WallAndFrames.Get(host, frame);
            }
            var all = new WallAndFrames(host);
            try
            {
                host.GetTotalFramesFromElement().ForEach(all.AddFrame);
            }
            catch
            {
            }
            return all.Frames.Any() ? all : null;
        }

        private static List<FamilyInstance> Pick(UIDocument uiDoc, ISelectionFilter filter, string prompt, bool usePreSelection,
            bool allowMultiselection)
        {
            var result = new List<FamilyInstance>();
            if (uiDoc == null)
            {
                return result;
            }
            Document doc = uiDoc.Document;
            try
            {
                if (usePreSelection)
                {
                    var selected = uiDoc.Selection.GetElementIds()
                        .Select(doc.GetElement)
                        .OfType<FamilyInstance>()
                        .Where(x => filter == null || filter.AllowElement(x))
                        .ToList();
                    if (selected.Any())
                    {
                        return allowMultiselection ? selected : selected.Take(1).ToList();
                    }
                }

                if (allowMultiselection)
                {
                    IList<Reference> references = filter != null
                        ? uiDoc.Selection.PickObjects(ObjectType.Element, filter, prompt ?? string.Empty)
                        : uiDoc.Selection.PickObjects(ObjectType.Element, prompt ?? string.Empty);
                    result.AddRange(references.Select(x => doc.GetElement(x)).OfType<FamilyInstance>());
                }
                else
                {
                    Reference reference = filter != null
                        ? uiDoc.Selection.PickObject(ObjectType.Element, filter, prompt ?? string.Empty)
                        : uiDoc.Selection.PickObject(ObjectType.Element, prompt ?? string.Empty);
                    if (reference != null && doc.GetElement(reference) is FamilyInstance instance)
                    {
                        result.Add(instance);
                    }
                }
            }
            catch
            {
                // The user cancelled the pick (or the view cannot be picked in): nothing is picked.
            }
            return result;
        }

        private static bool HasBeam(TotalFrame frame, Document doc, Element member)
        {
            try
            {
                return frame.GetAllFrameBeams(doc).Any(x => x.Id == member.Id);
            }
            catch
            {
                return false;
            }
        }
    }
}
