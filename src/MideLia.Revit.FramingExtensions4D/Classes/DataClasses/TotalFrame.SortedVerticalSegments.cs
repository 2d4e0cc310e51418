/*
 * Gathers the vertical framing segments of a frame from its sources into one list, then sorts that
 * list along the wall's start-to-end direction. The sources are segment groups, optional
 * additional studs, opening kings and trimmers, top and bottom profile ridges, side segments,
 * T-join center beams and opening cripple and trimmer studs. Most sources go through
 * TotalFrameUtils.AddSeparateSegments with a tag string, while additional studs and T-joins are
 * expanded here beam by beam into new VerticalFrameSegment objects tagged with a running index and
 * the parent UID. Exceptions are swallowed at several levels, so a failing stage keeps what was
 * gathered before it.
 */
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Framing;

using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;

using System.Windows.Media.Media3D;
using MideLia.Revit.FramingExtensions4D.Classes.Profile.Segments;
using System;
using System.Linq;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameConnections;
using Autodesk.Revit.UI.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Comparers;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>
        /// The flags choose which sources are read; initalizeNewFramingManager decides whether each
        /// beam-derived segment gets its own FramingBeamsManager, and includeSegmentsWithNoBeams is
        /// forwarded to the helper and also decides whether T-join center segments are added whole.
        /// </summary>
        public List<VerticalFrameSegment> GetVerticalSegmentsSortedFromStart(Document doc, FamilySymbol framingSymbol, bool addTJoins = true, bool addOpeningStuds = false, bool includeSegmentsWithNoBeams = false, bool includeKings = true, bool initalizeNewFramingManager = false, bool includeAdditionalStuds = false)
        {
            // The list is created outside the try, so callers get a non-null list even when
            // everything below throws; an exception before the sort returns whatever was gathered,
            // unsorted.
            List<VerticalFrameSegment> verticalSegments = new List<VerticalFrameSegment>();
            try
            {

                // Computed once and shared by every helper call, by the T-join facing test and by
                // the comparer, so all segments are measured against the same direction.
                var startToEndDir = CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                foreach (var group in VerticalSegmentGroups)
                {
                    // Group segments are passed with an empty tag, which leaves them
                    // distinguishable from kings, sides, T-joins and studs added later with their
                    // own tags.
                    group.Segments.ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol, startToEndDir, "", false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                }

                // Additional studs are read only on request, and only when the manager and its
                // Vertical collection both exist.
                if (AdditionalElementsManager?.Vertical != null && includeAdditionalStuds)
                {
                    foreach (var item in AdditionalElementsManager.Vertical)
                    {
                        if (item?.CreatedSegment != null)
                        {
                            // The counter restarts for each item, so TMP_TAG2 numbers the beams
                            // within one created segment as 0, 1, 2 and so on, and TMP_TAG3 ties
                            // them back to that segment's UID.
                            var n = 0;
                            foreach (var beam in item.CreatedSegment.GetAllBeams(doc))
                            {
                                if (beam != null)
                                {
                                    // Each beam's location curve becomes its own segment with
                                    // offset 0, FrameSide.Left and the caller's framingSymbol,
                                    // whatever symbol the beam itself uses.
                                    var newFrameSeg = new VerticalFrameSegment(beam.GetLocationCurveCurve(), 0, FrameSide.Left, framingSymbol);
                                    newFrameSeg.TMP_TAG = "AdditionalStud";
                                    newFrameSeg.TMP_TAG2 = (n++).ToString();
                                    newFrameSeg.TMP_TAG3 = item.CreatedSegment.UID;
                                    // With a new manager, the segment holds only this one beam
                                    // under the beam's own symbol; otherwise it reuses the created
                                    // segment's manager, which lists all of that segment's beams.
                                    if (initalizeNewFramingManager)
                                    {
                                        newFrameSeg.ProfileCurve.FramingBeamsMngr = new
                                            FramingBeamsManager(beam.Symbol) { FramingBeams = new List<FramingBeam>() { new FramingBeam(beam, "") } };
                                    }
                                    else
                                    {
                                        newFrameSeg.ProfileCurve.FramingBeamsMngr = item.CreatedSegment.ProfileCurve.FramingBeamsMngr;
                                    }
                                    verticalSegments.Add(newFrameSeg); 
                                }
                            }
                            // The created segment's own profile curve is also added, carrying its
                            // UID and no tag, even when it has no beams; an item with two beams
                            // therefore contributes three entries.
                            verticalSegments.Add(new VerticalFrameSegment(item.CreatedSegment.ProfileCurve.GetCurve(),0,FrameSide.Left, framingSymbol) { UID = item.CreatedSegment.UID});
                        }
                    }
                }

                if (includeKings)
                {
                    // King and trimmer segments from the openings are added under TMP_KING_TAG; a
                    // null result simply skips this source.
                    var allKings = GetAllOpeningsKingAndTrimmerSegments();
                    if (allKings != null)
                    {
                        allKings.ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol, startToEndDir, GLOBAL_PARAMETERS.TMP_KING_TAG, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                    }
                }

               
                // Only nodes that have a Ridge contribute, and each ridge is added with an empty
                // tag like the group segments.
                if (TopProfileNodes != null && TopProfileNodes.Count > 0)
                {
                    foreach (TopProfileNode item in TopProfileNodes)
                    {
                        if (item.Ridge != null)
                        {
                            TotalFrameUtils.AddSeparateSegments(item.Ridge, ref verticalSegments, doc, framingSymbol, startToEndDir, "", false, initalizeNewFramingManager, includeSegmentsWithNoBeams);
                        }
                    }
                }

                // Bottom profile ridges follow the same rule as the top ones, so nodes without a
                // ridge are skipped.
                if (BottomProfileNodes != null && BottomProfileNodes.Count > 0)
                {
                    foreach (BottomProfileNode item in BottomProfileNodes)
                    {
                        if (item.Ridge != null)
                        {
                            TotalFrameUtils.AddSeparateSegments(item.Ridge, ref verticalSegments, doc, framingSymbol, startToEndDir, "", false, initalizeNewFramingManager, includeSegmentsWithNoBeams);
                        }
                    }
                }

                if (SideSegments != null)
                {
                    // The tag is written onto the stored side segments themselves, so it stays on
                    // the frame's objects after this call, and is also passed to the helper.
                    SideSegments.ForEach(x => x.TMP_TAG = GLOBAL_PARAMETERS.TMP_SIDE_TAG);
                    SideSegments.ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol, startToEndDir, GLOBAL_PARAMETERS.TMP_SIDE_TAG, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                }

                // The T-join stage has its own try, so a failure there still lets opening studs be
                // gathered and the list be sorted.
                try
                {
                    if (addTJoins && TJoinsManger != null && TJoinsManger.TJoins != null)
                    {
                        foreach (var t in TJoinsManger.TJoins)
                        {
                            if (t?.CenterSegment != null)
                            {
                                var allBeams = t.CenterSegment.GetAllBeams(doc);
                                if (allBeams.Any())
                                {
                                    var n = 0;
                                    foreach (var beam in allBeams)
                                    {
                                        // Only non-null beams whose FacingOrientation matches the
                                        // wall direction under VectorUtils.IsVectorsEqualAnySide
                                        // are kept; n advances only for kept beams, so their
                                        // indices stay consecutive.
                                        if (beam != null && VectorUtils.IsVectorsEqualAnySide(beam.FacingOrientation, startToEndDir))
                                        {
                                            var newFrameSeg = new VerticalFrameSegment(beam.GetLocationCurveCurve(), 0, FrameSide.Left, framingSymbol);
                                            newFrameSeg.TMP_TAG = GLOBAL_PARAMETERS.TMP_TJOIN_TAG;
                                            newFrameSeg.TMP_TAG2 = (n++).ToString();
                                            newFrameSeg.TMP_TAG3 = t.CenterSegment.UID;
                                            if (initalizeNewFramingManager)
                                            {
                                                newFrameSeg.ProfileCurve.FramingBeamsMngr = new
                                                    FramingBeamsManager(beam.Symbol) { FramingBeams = new List<FramingBeam>() { new FramingBeam(beam, "") } };
                                            }
                                            else
                                            {
                                                newFrameSeg.ProfileCurve.FramingBeamsMngr = t.CenterSegment.ProfileCurve.FramingBeamsMngr;
                                            }
                                            verticalSegments.Add(newFrameSeg); 
                                        }
                                    }
                                }

                                // Unlike additional studs, the T-join center segment itself is
                                // added only when includeSegmentsWithNoBeams is set, and it goes
                                // in untagged and unchanged.
                                if (includeSegmentsWithNoBeams)
                                {
                                    verticalSegments.Add(t.CenterSegment);
                                }
                            }
                        }
                    }
                }
                catch
                {
                }
                try
                {
                    // A foreach over a null FrameOpenings throws, which the enclosing catch
                    // absorbs, so the method goes straight to sorting.
                    if (addOpeningStuds)
                    {
                        foreach (Opening.FrameOpening item in FrameOpenings)
                        {
                            // Each stud category gets its own try per opening, so a failure in one
                            // category of one opening does not stop the other categories or the
                            // remaining openings.
                            try
                            {
                                if (item.BottomCrippleStudsManager != null)
                                {
                                    item.BottomCrippleStudsManager.GetAllSegments().ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol, startToEndDir,
                                        GLOBAL_PARAMETERS.TMP_BOTTOM_CRIPPLE_TAG, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                                }
                                // For a joined opening, the joined opening's bottom cripples are
                                // added too, under the same tag as the opening's own.
                                if (item.IsJoinedOpening())
                                {
                                    item.JoinedOpening.GetAllBottomCrippleSegments().ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol,
                                    startToEndDir, GLOBAL_PARAMETERS.TMP_BOTTOM_CRIPPLE_TAG, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                                }
                            }
                            catch
                            {
                            }

                            try
                            {
                                if (item.TopCrippleStudsManager != null)
                                {
                                    item.TopCrippleStudsManager.GetAllSegments().ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol, startToEndDir,
                                        GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                                }
                                if (item.IsJoinedOpening())
                                {
                                    item.JoinedOpening.GetAllTopCrippleSegments().ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol,
                                    startToEndDir, GLOBAL_PARAMETERS.TMP_TOP_CRIPPLE_TAG, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                // Top trimmers are gated by HasTopTrimmers() instead of the null
                                // check used for the other stud managers.
                                if (item.HasTopTrimmers())
                                {
                                    item.TopTrimmerStudsManager.GetAllSegments().ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol, startToEndDir,
                                        GLOBAL_PARAMETERS.TMP_TOP_TRIMMER_TAG, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                                }
                                if (item.IsJoinedOpening())
                                {
                                    item.JoinedOpening.GetAllTopTrimmerSegments().ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol,
                                    startToEndDir, GLOBAL_PARAMETERS.TMP_TOP_TRIMMER_TAG, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                // Bottom trimmers come last in each opening, tagged
                                // TMP_BOTTOM_TRIMMER_TAG, with joined-opening trimmers added after
                                // the opening's own.
                                if (item.BottomTrimmerStudsManager != null)
                                {
                                    item.BottomTrimmerStudsManager.GetAllSegments().ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol, startToEndDir,
                                        GLOBAL_PARAMETERS.TMP_BOTTOM_TRIMMER_TAG, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                                }
                                if (item.IsJoinedOpening())
                                {
                                    item.JoinedOpening.GetAllBottomTrimmerSegments().ForEach(x => TotalFrameUtils.AddSeparateSegments(x, ref verticalSegments, doc, framingSymbol,
                                    startToEndDir, GLOBAL_PARAMETERS.TMP_BOTTOM_TRIMMER_TAG, false, initalizeNewFramingManager, includeSegmentsWithNoBeams));
                                }
                            }
                            catch
                            {
                            }
                        }
                    }
                }
                catch
                {
                }

                // Sorting happens only after every source has been added, so segments from
                // different sources interleave by position along startToEndDir; List.Sort is not
                // stable, so ties may come back in any order.
                var comparer = new VerticalFrameSegmentByDirectionComparer(startToEndDir, doc);
                verticalSegments.Sort(comparer);
            }
            catch
            {
            }
            // The list is returned whether the sort ran or not.
            return verticalSegments;
        }
    }
}
