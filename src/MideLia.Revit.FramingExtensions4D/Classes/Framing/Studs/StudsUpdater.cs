/*
 * Brings the vertical stud segments of a frame in line with freshly calculated left and right stud
 * groups. UpdateStuds asks the calculator created for the framing manager for both groups. For
 * each stored group on the left or right side, it compares segment counts and picks the equal, add
 * or delete path. Each path replaces stored segments with clones of the calculated ones and runs
 * UpdateVertical on them; the delete path also removes the beams of surplus segments and drops
 * those segments. Every step swallows exceptions, so a failure can leave the frame partly updated.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using System;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs
{
    public partial class StudsUpdater : IStudsUpdater
    {
        /// <summary>
        /// Supplies the frame, the host document and the stud calculator. The frame and document
        /// are cached from it in the constructor.
        /// </summary>
        private readonly WallFramingManager _frameManager;
        private readonly TotalFrame _frame;
        private readonly Autodesk.Revit.DB.Document _doc;
        private readonly FrameBoxes _frameBoxes;

        public StudsUpdater(WallFramingManager frameManager, FrameBoxes frameBoxes)
        {
            _frameManager = frameManager;
            _frame = _frameManager.Frame;
            _doc = _frameManager.FrameHost.Document;
            _frameBoxes = frameBoxes;
        }

        public void UpdateStuds()
        {
            try
            {
                // The calculator fills left and right with the newly computed groups; both are
                // checked for null below.
                StudsCalculatorFactory.Create(_frameManager).GetLeftRightStudGroups(out var left, out var right);
                foreach (var segmentGroup in _frame.VerticalSegmentGroups)
                {
                    switch (segmentGroup)
                    {
                        case null:
                            continue;
                    }

                    // Groups on any side other than Left or Right keep a null source and are left
                    // unchanged.
                    VerticalFrameSegmentGroup updateFromSegmentGroup = null;
                    if (segmentGroup.Side == FrameSide.Left)
                    {
                        updateFromSegmentGroup = left;
                    }
                    else if (segmentGroup.Side == FrameSide.Right)
                    {
                        updateFromSegmentGroup = right;
                    }

                    // With 4 stored segments, 4 calculated segments take the equal path, 6 take
                    // the add path and 2 take the delete path.
                    if (updateFromSegmentGroup != null && updateFromSegmentGroup.Segments.Count > 0)
                    {
                        if (updateFromSegmentGroup.Segments.Count == segmentGroup.Segments.Count)
                        {
                            UpdateEqualCountVerticalSegmentGroup(segmentGroup, updateFromSegmentGroup);
                        }
                        else if (updateFromSegmentGroup.Segments.Count > segmentGroup.Segments.Count)
                        {
                            UpdateUnEqualCountAddVerticalSegmentGroup(segmentGroup, updateFromSegmentGroup);
                        }
                        else if (updateFromSegmentGroup.Segments.Count < segmentGroup.Segments.Count)
                        {
                            UpdateUnEqualCountDeleteVerticalSegmentGroup(segmentGroup, updateFromSegmentGroup);
                        }
                    }
                    else if (updateFromSegmentGroup != null)
                    {
                        // A calculated group with no segments goes through the delete path, which
                        // then removes every stored segment on that side.
                        UpdateUnEqualCountDeleteVerticalSegmentGroup(segmentGroup, updateFromSegmentGroup);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private void UpdateEqualCountVerticalSegmentGroup(VerticalFrameSegmentGroup toUpdateSegmentGroup, VerticalFrameSegmentGroup updateFromSegmentGroup)
        {
            try
            {
                // Re-checks nulls and equal counts so the shared loop cannot index past the end of
                // either list.
                if (toUpdateSegmentGroup != null
                    && updateFromSegmentGroup != null
                    && toUpdateSegmentGroup.Segments != null
                    && updateFromSegmentGroup.Segments != null
                    && toUpdateSegmentGroup.Segments.Count == updateFromSegmentGroup.Segments.Count)
                {
                    UpdateEqualCountOrLessVerticalSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Iterates over the stored count, so it needs the calculated group to have at least as
        /// many segments.
        /// </summary>
        private void UpdateEqualCountOrLessVerticalSegmentGroup(VerticalFrameSegmentGroup toUpdateSegmentGroup, VerticalFrameSegmentGroup updateFromSegmentGroup)
        {
            for (int i = 0; i < toUpdateSegmentGroup.Segments.Count; i++)
            {
                // The calculated segment is cloned with the stored segment as the argument, and
                // the result replaces the stored one at the same index.
                toUpdateSegmentGroup.Segments[i] = updateFromSegmentGroup.Segments[i].CloneWithUID(toUpdateSegmentGroup.Segments[i]);
                UpdateVertical(toUpdateSegmentGroup.Segments[i]);

            }
        }

        /// <summary>
        /// Iterates over the calculated count, so it needs the stored group to have at least as
        /// many segments. The delete path, its only caller, ensures this.
        /// </summary>
        private void UpdateEqualCountOrMoreVerticalSegmentGroup(VerticalFrameSegmentGroup toUpdateSegmentGroup, VerticalFrameSegmentGroup updateFromSegmentGroup)
        {
            for (int i = 0; i < updateFromSegmentGroup.Segments.Count; i++)
            {
                toUpdateSegmentGroup.Segments[i] = updateFromSegmentGroup.Segments[i].CloneWithUID(toUpdateSegmentGroup.Segments[i]);
                UpdateVertical(toUpdateSegmentGroup.Segments[i]);
            }
        }

        /// <summary>
        /// With 5 stored and 2 calculated segments, segments 0 and 1 are overwritten. The first
        /// beam set of segments 2 to 4 is removed from the document, then RemoveRange(2, 3) trims
        /// the list to 2.
        /// </summary>
        private void UpdateUnEqualCountDeleteVerticalSegmentGroup(VerticalFrameSegmentGroup toUpdateSegmentGroup, VerticalFrameSegmentGroup updateFromSegmentGroup)
        {
            try
            {
                // Runs before the null checks below, so a null group throws here and the exception
                // is swallowed, skipping the removal.
                UpdateEqualCountOrMoreVerticalSegmentGroup(toUpdateSegmentGroup, updateFromSegmentGroup);
                if (toUpdateSegmentGroup != null
                    && updateFromSegmentGroup != null
                    && toUpdateSegmentGroup.Segments != null
                    && updateFromSegmentGroup.Segments != null
                    && toUpdateSegmentGroup.Segments.Count > 0)
                {
                    for (int i = updateFromSegmentGroup.Segments.Count; i < toUpdateSegmentGroup.Segments.Count; i++)
                    {
                        if (toUpdateSegmentGroup.Segments[i].ProfileCurve.HasFramingBeams())
                        {
                            toUpdateSegmentGroup.Segments[i].ProfileCurve.FramingBeamsMngr.FramingBeams[0]
                                .RemoveAll(_doc);
                        }
                    }

                    // Segments are dropped from the list only after their beams are removed,
                    // because the surplus beams are reached through those segments.
                    toUpdateSegmentGroup.Segments.RemoveRange(updateFromSegmentGroup.Segments.Count,
                        toUpdateSegmentGroup.Segments.Count - updateFromSegmentGroup.Segments.Count);
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
