/*
 * Brings a list of current end frame segments in line with a list of needed ones, in place,
 * choosing by length whether to replace, grow or shrink. Each kept index gets a clone made by
 * CloneWithUID from the needed segment, with the current segment passed in. Surplus current
 * segments have their framing beams removed from the Revit document before they are cut from the
 * list. Every path swallows exceptions, so a failure can leave the list partly updated.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update
{
    public static class EndSegmentUpdaterUtils
    {


        /// <summary>
        /// Only currentSideSegments is changed; a null list makes the Count access throw, and the
        /// empty catch swallows it.
        /// </summary>
        public static void UpdateCurrentFromNeeded(List<EndFrameSegment> neededSideSegments, List<EndFrameSegment> currentSideSegments, Document doc)
        {

            try
            {
                if (neededSideSegments.Count == currentSideSegments.Count)
                {
                    UpdateEqualCountVerticalSideSegmentGroup(currentSideSegments, neededSideSegments);
                }
                else if (neededSideSegments.Count > currentSideSegments.Count)
                {
                    UpdateUnEqualCountAddVerticalSideSegmentGroup(currentSideSegments, neededSideSegments);
                }
                else if (neededSideSegments.Count < currentSideSegments.Count)
                {
                    UpdateUnEqualCountDeleteVerticalSideSegmentGroup(currentSideSegments, neededSideSegments,doc);
                }
            }
            catch { }
        }

        private static void UpdateUnEqualCountDeleteVerticalSideSegmentGroup(List<EndFrameSegment> toUpdateSegmentGroup,
            List<EndFrameSegment> updateFromSegmentGroup, Document doc)
        {
            try
            {
                UpdateEqualCountOrMoreVerticalSideSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
                if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null)
                {
                    if (toUpdateSegmentGroup.Count > 0)
                    {
                        // Indices past the needed count are surplus. Only the first framing-beam
                        // group of each is removed, and only when HasFramingBeams is true.
                        for(int i = updateFromSegmentGroup.Count; i < toUpdateSegmentGroup.Count; i++)
                        {
                            if (toUpdateSegmentGroup[i].ProfileCurve.HasFramingBeams())
                            {
                                toUpdateSegmentGroup[i].ProfileCurve.FramingBeamsMngr.FramingBeams[0].RemoveAll(doc);
                            }
                        }
                        // Trims after the beams are removed; for example, 5 current and 3 needed
                        // removes indices 3 and 4.
                        toUpdateSegmentGroup.RemoveRange(updateFromSegmentGroup.Count, toUpdateSegmentGroup.Count - updateFromSegmentGroup.Count);
                    }
                }
            }
            catch { }

        }

        private static void UpdateEqualCountOrMoreVerticalSideSegmentGroup(List<EndFrameSegment> toUpdateSegmentGroup,
            List<EndFrameSegment> updateFromSegmentGroup)
        {
            // Loops over the needed count, so only the first needed.Count current entries are
            // replaced, and the rest are left for the caller to remove.
            for (int i = 0; i < updateFromSegmentGroup.Count; i++)
            {
                toUpdateSegmentGroup[i] = updateFromSegmentGroup[i].CloneWithUID(toUpdateSegmentGroup[i]);
            }
        }

        private static void UpdateUnEqualCountAddVerticalSideSegmentGroup(List<EndFrameSegment> toUpdateSegmentGroup, List<EndFrameSegment> updateFromSegmentGroup)
        {
            try
            {
                if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null)
                {
                    // Appends the needed segments themselves. The call below then replaces every
                    // entry, the appended ones included, with a clone made from the needed list.
                    for (int i = toUpdateSegmentGroup.Count; i < updateFromSegmentGroup.Count; i++)
                    {
                        toUpdateSegmentGroup.Add(updateFromSegmentGroup[i]);
                    }
                }
                UpdateEqualCountOrLessVerticalSideSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
            }
            catch { }
        }

        private static void UpdateEqualCountVerticalSideSegmentGroup(List<EndFrameSegment> toUpdateSegmentGroup, List<EndFrameSegment> updateFromSegmentGroup)
        {
            try
            {
                // Repeats the dispatcher's count check, so calling it with lists of different
                // lengths does nothing.
                if (toUpdateSegmentGroup != null && updateFromSegmentGroup != null && toUpdateSegmentGroup.Count == updateFromSegmentGroup.Count)
                {
                    UpdateEqualCountOrLessVerticalSideSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
                }
            }
            catch { }
        }

        private static void UpdateEqualCountOrLessVerticalSideSegmentGroup(List<EndFrameSegment> toUpdateSegmentGroup, List<EndFrameSegment> updateFromSegmentGroup)
        {
            // Loops over the current list's count, so the needed list must be at least as long or
            // the indexing throws to the caller.
            for (int i = 0; i < toUpdateSegmentGroup.Count; i++)
            {
                toUpdateSegmentGroup[i] = updateFromSegmentGroup[i].CloneWithUID(toUpdateSegmentGroup[i]);
            }
        }
    }
}
