/*
 * Links copied framing elements picked by the user to the frames they came from, then saves each
 * affected frame. The selection manager filters the picks and returns hosts with pairs of picked
 * elements and their frame. Each element is registered on its frame and the frame is persisted on
 * its host. The frame is then either updated at once or, in short-update mode, left as is, and the
 * user sees a count of the added elements.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using Autodesk.Revit.UI.Selection;
using System.Linq;
using System.Windows.Forms;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.Extentions.Utilities;


namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    public class AddCopiedElementService
    {
        public static Result PromtToAddCopiedElement(UIDocument uiDoc)
        {
         // CopiedElementBelongsToFrame is passed as the predicate that decides whether a picked
         // element is paired with a given frame.
         var framedHost = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new CopiedFrameElementFilter(),
                Ac.Mui.Localization.GetString("globalMessageSelectCopiedElement"), CopiedElementBelongsToFrame,
                allowMultiselection: true);
            if (framedHost.Any())
            {
                // Counts every element attempted, including ones AddCopiedElement skips because no
                // segment matches. The count is shown only in the short-update message.
                var count = 0;

                foreach (var stud in framedHost)
                {
                    foreach (var frame in stud.StudsInFrames)
                    {
                        // Item2 is the frame and Item1 the picked elements paired with it. Pairs
                        // without a frame are skipped entirely.
                        var frame1 = frame.Item2;
                        if (frame1 != null)
                        {
                            foreach (var copiedFrameElement in frame.Item1)
                            {
                                count++;
                                AddCopiedElement(frame1, copiedFrameElement);
                            }

                            // Persisting happens after all elements of the pair are added, so the
                            // frame is written once per pair rather than once per element.
                            frame1.PersistOn(stud.FrameHost, frame1.LayerInfo.MainLayer, false);
                            if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                            {
                                var result = FramingUpdater.GetUpdaterForFrame(stud.FrameHost, frame1)
                                    .UpdateFrame(frame1, true);
                                // A true result from UpdateFrame stops the whole loop and returns
                                // Cancelled. Later frames are not processed, while frames already
                                // persisted keep their changes.
                                if (result)
                                {
                                    return Result.Cancelled;
                                }
                            }
                        }
                    }
                }

                // In short-update mode no frame is rebuilt here. The user only sees the count, so
                // three added elements format as 3 into the localized message.
                if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                {
                    MessageBoxUtilities.ShowMessage1(
                        string.Format(FramingLocalizationUtils.GetString("messageCopiedElementsAddedToFrame", string.Empty), count),
                        MessageBoxIcon.Information, true, false);
                }

                return Result.Succeeded;
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Finds the segment whose beam UID equals the UID stored on the copied element. It records
        /// the element in the frame's copied-element repository with that segment's stud type, then
        /// overwrites the stored UID with the element's own UniqueId and writes the info back. With
        /// no match, both the frame and the element stay unchanged.
        /// </summary>
        private static void AddCopiedElement(TotalFrame frame, FamilyInstance copiedFrameElement)
        {
            var copiedFrameElementInfo = StudInfo.GetStudInfoFromElement(copiedFrameElement);
            if (frame.FindAnySegmentByBeamUid(copiedFrameElementInfo.StudUid, out StudType studType) != null)
            {
                frame.ExternalAdditionalFrameElements.CopiedFrameElements.Add(copiedFrameElement, studType);
                copiedFrameElementInfo.StudUid = copiedFrameElement.UniqueId;
                copiedFrameElementInfo.PersistOn(copiedFrameElement);
            }
        }

        /// <summary>
        /// Any exception while reading the stud info or searching the frame counts as no match, so
        /// the method returns false instead of throwing.
        /// </summary>
        public static bool CopiedElementBelongsToFrame(TotalFrame frame, Element element)
        {
            try
            {
                var copiedFrameElementInfo = StudInfo.GetStudInfoFromElement(element);
                return frame.FindAnySegmentByBeamUid(copiedFrameElementInfo.StudUid, out StudType _) != null;
            }
            catch
            {
                // ignored
            }

            return false;
        }
    }
}
