/*
 * Gathers the Revit framing beams of a TotalFrame's top, top cover, bottom pad and bottom plate
 * segments, either as flat lists or grouped into numbered rows, and collects vertical stud
 * segments paired with a spacing or offset value. Row grouping for top, cover, pad and bottom
 * plate passes through GetProfileBeamsInRows and GetSegmentBeamsInRows to
 * CustomJoinToBeamsBinder.BindToInRows, using the matching settings' Block connection.
 * GetBottomProfileBeamsInRows instead buckets beams itself by their index. Most methods wrap their
 * work in an empty catch, so a failure returns whatever was gathered up to that point instead of
 * throwing.
 */
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Frame;
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {    
        /// <summary>
        /// Writes five stud settings from CommonWallFrameInfo onto the given defaultFrameInfo's
        /// DefaultVerticalStudsInfo. The argument and its DefaultVerticalStudsInfo must be
        /// non-null, because nothing here checks them before the writes.
        /// </summary>
        public void CopyCommonWallFrameInfoStudInfoToDefaultVerticalStudsInfo(DefaultFrameInfo defaultFrameInfo)
        {
            defaultFrameInfo.DefaultVerticalStudsInfo.DGL1 = this.CommonWallFrameInfo.DGL1;
            defaultFrameInfo.DefaultVerticalStudsInfo.DGR1 = this.CommonWallFrameInfo.DGR1;
            defaultFrameInfo.DefaultVerticalStudsInfo.SameStartEndOffset = this.CommonWallFrameInfo.SameStartEndOffset;
            defaultFrameInfo.DefaultVerticalStudsInfo.StudSpacingType = this.CommonWallFrameInfo.StudSpacingType;
            defaultFrameInfo.DefaultVerticalStudsInfo.Spacing = this.CommonWallFrameInfo.Spacing;
        }
        /// <summary>
        /// Returns the first top node whose UID equals uid, or null when none matches. If the
        /// lookup throws, for example because TopProfileNodes is null, the exception is swallowed
        /// and null is returned as well.
        /// </summary>
        public ProfileNode SearchTopNode(string uid)
        {
            TopProfileNode node = null;
            try
            {
                node = this.TopProfileNodes.Find(x => x.UID == uid);
            }
            catch { }
            return node;
        }
        /// <summary>
        /// Bottom-node counterpart of SearchTopNode. It returns the first match in
        /// BottomProfileNodes, or null when there is no match or the lookup throws.
        /// </summary>
        public ProfileNode SearchBottomNode(string uid)
        {
            BottomProfileNode node = null;
            try
            {
                node = this.BottomProfileNodes.Find(x => x.UID == uid);
            }
            catch { }
            return node;
        }
        /// <summary>
        /// Concatenates, segment by segment in group order, what
        /// TotalFrameUtils.GetTopSegmentMostBottomBeams returns. A null group or a null Segments
        /// list gives an empty list, and an exception keeps the beams already added.
        /// </summary>
        public List<FamilyInstance> GetTopProfileMostBottomBeams(Document doc, ProfileSegmentGroup<TopProfileSegment> topSegmentGroup)
        {
            var beams = new List<FamilyInstance>();

            try
            {
                if (topSegmentGroup != null && topSegmentGroup.Segments != null)
                {
                    foreach (var seg in topSegmentGroup.Segments)
                    {
                        beams.AddRange(TotalFrameUtils.GetTopSegmentMostBottomBeams(doc, seg, false));
                    }
                }
            }
            catch { }
            return beams;
        }
        /// <summary>
        /// Collects TotalFrameUtils.GetSegmentMostBottomBeam for each top segment, in group order.
        /// A null group or a null Segments list yields an empty list, and an exception returns the
        /// partial result.
        /// </summary>
        public List<FamilyInstance> GetTopProfileMostTopBeams(Document doc, ProfileSegmentGroup<TopProfileSegment> topSegmentGroup)
        {
            var beams = new List<FamilyInstance>();

            try
            {
                if (topSegmentGroup != null && topSegmentGroup.Segments != null)
                {
                    foreach (var seg in topSegmentGroup.Segments)
                    {
                        beams.AddRange(TotalFrameUtils.GetSegmentMostBottomBeam(doc, seg, false));
                    }
                }
            }
            catch { }
            return beams;
        }
        /// <summary>
        /// Rows from the left group come first, then rows from the right group, simply appended.
        /// When DefaultFrameInfo or TopPlateSettings is null, the null-conditional chain passes a
        /// null connection to the row binder.
        /// </summary>
        public List<Tuple<int, List<List<FamilyInstance>>>> GetTopProfileBeamsInRows(Document doc)
        {
            var beamsInRows = new List<Tuple<int, List<List<FamilyInstance>>>>();
            beamsInRows.AddRange(this.GetProfileBeamsInRows(doc, this.TopLeftProfileSegmentGroup, DefaultFrameInfo?.TopPlateSettings?.Block));
            beamsInRows.AddRange(this.GetProfileBeamsInRows(doc, this.TopRightProfileSegmentGroup, DefaultFrameInfo?.TopPlateSettings?.Block));
            return beamsInRows;
        }
        /// <summary>
        /// Returns an empty list when there is no TopCover. Otherwise it appends the left-group
        /// rows and then the right-group rows, each bound with TopCoverSettings.Block.
        /// </summary>
        public List<Tuple<int, List<List<FamilyInstance>>>> GetTopCoverBeamsInRows(Document doc)
        {
            var beamsInRows = new List<Tuple<int, List<List<FamilyInstance>>>>();
            if (this.TopCover != null)
            {
                try
                {
                    beamsInRows.AddRange(this.GetProfileBeamsInRows(doc, this.TopCover.LeftSegmentGroup, DefaultFrameInfo?.TopCoverSettings?.Block));
                    beamsInRows.AddRange(this.GetProfileBeamsInRows(doc, this.TopCover.RightSegmentGroup, DefaultFrameInfo?.TopCoverSettings?.Block));
                }
                catch { }
            }
            return beamsInRows;
        }
        /// <summary>
        /// Same shape as GetTopCoverBeamsInRows, but applied to BottomPad and
        /// BottomPadSettings.Block.
        /// </summary>
        public List<Tuple<int, List<List<FamilyInstance>>>> GetBottomPadBeamsInRows(Document doc)
        {
            var beamsInRows = new List<Tuple<int, List<List<FamilyInstance>>>>();
            if (this.BottomPad != null)
            {
                try
                {
                    beamsInRows.AddRange(this.GetProfileBeamsInRows(doc, this.BottomPad.LeftSegmentGroup, DefaultFrameInfo?.BottomPadSettings?.Block));
                    beamsInRows.AddRange(this.GetProfileBeamsInRows(doc, this.BottomPad.RightSegmentGroup, DefaultFrameInfo?.BottomPadSettings?.Block));
                }
                catch { }
            }
            return beamsInRows;
        }

        /// <summary>
        /// The parameter is called topSegmentGroup, but the method also serves the cover, pad and
        /// any other ProfileSegment group. Each segment's rows are appended as returned, without
        /// merging rows that share a number across segments.
        /// </summary>
        private List<Tuple<int, List<List<FamilyInstance>>>> GetProfileBeamsInRows<T>(Document doc, ProfileSegmentGroup<T> topSegmentGroup, CustomConnectionBase customConnection) where T : ProfileSegment
        {
            var beamsInRows = new List<Tuple<int, List<List<FamilyInstance>>>>();

            try
            {
                if (topSegmentGroup?.Segments != null)
                {
                    foreach (var seg in topSegmentGroup.Segments)
                    {
                        beamsInRows.AddRange(GetSegmentBeamsInRows(seg, customConnection, doc));
                    }
                }
            }
            catch { }
            return beamsInRows;
        }

        private List<Tuple<int, List<List<FamilyInstance>>>> GetSegmentBeamsInRows(ProfileSegment segment, CustomConnectionBase customConnection, Document doc)
        {
            // Any null link in the segment, curve, manager or beams chain sends null to
            // BindToInRows, and the result is then whatever that binder returns for null.
            return CustomJoinToBeamsBinder.BindToInRows(segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams, customConnection, doc);
        }
        /// <summary>
        /// Buckets each non-null framing beam by its index i: the row is i / depthRowCount and the
        /// depth layer inside that row is i % depthRowCount. With depthRowCount 2 and beams 0 to 4,
        /// beams 0 and 1 go to row 0 layers 0 and 1, beams 2 and 3 to row 1, and beam 4 to row 2
        /// layer 0. Rows and layers stay in order of first appearance.
        /// </summary>
        public List<Tuple<int, List<Tuple<int, List<FamilyInstance>>>>> GetBottomProfileBeamsInRows(Document doc, ProfileSegmentGroup<BottomProfileSegment> bottomSegmentGroup, int depthRowCount)
        {
            var beamsInRows = new List<Tuple<int, List<Tuple<int, List<FamilyInstance>>>>>();

            try
            {
                if (bottomSegmentGroup?.Segments != null)
                {
                    foreach (var seg in bottomSegmentGroup.Segments)
                    {
                        // Indices restart at 0 for every segment, so beams at the same index in
                        // later segments are appended to the earlier segment's row and layer
                        // lists. A null ProfileCurve, manager or beam list throws here, and the
                        // outer catch then returns the rows gathered so far.
                        for (int i = 0; i < seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                        {
                            var fb = seg.ProfileCurve.FramingBeamsMngr.FramingBeams[i];
                            if (fb != null)
                            {
                                var index = i;
                                try
                                {
                                    // With depthRowCount 0 this division throws and index stays i.
                                    // The i % depthRowCount below then throws too, outside this
                                    // inner catch, so the method ends through the outer catch.
                                    index = i / depthRowCount;
                                }
                                catch { }

                                var beamsInOneRow = beamsInRows.Find(x => x.Item1 == index);
                                if (beamsInOneRow == null)
                                {
                                    // A new row stores its first depth layer under i %
                                    // depthRowCount, taken from i rather than from the row number.
                                    beamsInRows.Add(new Tuple<int, List<Tuple<int, List<FamilyInstance>>>>(index, 
                                        new List<Tuple<int, List<FamilyInstance>>>() { 
                                            new Tuple<int, List<FamilyInstance>>(i % depthRowCount, fb.GetBeamAndSplittedBeams(doc, true)) }));
                                }
                                else
                                {
                                    // This lookup compares against i % depthRowCount, the same key
                                    // new layers are stored under.
                                    var depthBeamsInOneRow = beamsInOneRow.Item2.Find(x =>
                                    {
                                        return x.Item1 == (i % depthRowCount);
                                    });

                                    if (depthBeamsInOneRow != null)
                                    {
                                        depthBeamsInOneRow.Item2.AddRange(fb.GetBeamAndSplittedBeams(doc, true));
                                    }
                                    else
                                    {
                                        beamsInOneRow.Item2.Add(new Tuple<int, List<FamilyInstance>>(i % depthRowCount, fb.GetBeamAndSplittedBeams(doc, true)));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch { }
            return beamsInRows;
        }

        /// <summary>
        /// For each bottom segment, takes the most-top beams of its cut profile. It falls back to
        /// the uncut segment only when PlaceUncutSegment is true and the cut profile added nothing.
        /// </summary>
        List<FamilyInstance> GetBottomProfileMostTopBeams(Document doc, ProfileSegmentGroup<BottomProfileSegment> bottomSegmentGroup)
        {
            var beams = new List<FamilyInstance>();

            try
            {
                if (bottomSegmentGroup != null && bottomSegmentGroup.Segments != null)
                {
                    foreach (var seg in bottomSegmentGroup.Segments)
                    {
                        // Snapshot of the count, so the check below can tell whether this segment
                        // contributed beams. For example, 4 beams before and still 4 after means
                        // the uncut fallback runs.
                        var count = beams.Count;
                        if (seg != null && seg.ProfileCurve != null && seg.ProfileCurve.FramingBeamsMngr != null && seg.ProfileCurve.FramingBeamsMngr.FramingBeams != null)
                        {
                            beams.AddRange(TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, seg, false));
                        }

                        if (seg != null && seg.UnCutSegment != null && seg.PlaceUncutSegment && beams.Count == count)
                        {
                            beams.AddRange(TotalFrameUtils.GetBottomSegmentMostTopBeams(doc, seg.UnCutSegment, false));
                        }
                    }
                }
            }
            catch { }
            return beams;
        }

        /// <summary>
        /// Concatenates TotalFrameUtils.GetSegmentMostBottomBeam for every segment that
        /// GetBottomPlateSegments(true) yields, in that order.
        /// </summary>
        public List<FamilyInstance> GetBottomProfileMostBottomBeams(Document doc)
        {
            var beams = new List<FamilyInstance>();

            try
            {
                foreach (var seg in this.GetBottomPlateSegments(true))
                {
                    beams.AddRange(TotalFrameUtils.GetSegmentMostBottomBeam(doc, seg, false));
                }
            }
            catch { }
            return beams;
        }

        /// <summary>
        /// Groups each bottom plate segment through the common row binder using
        /// BottomPlateSettings.Block. DefaultFrameInfo and BottomPlateSettings are read without
        /// null checks, so a null there throws into the catch and an empty or partial list comes
        /// back.
        /// </summary>
        public List<Tuple<int, List<List<FamilyInstance>>>> GetBotomProfileBeamsInRows(Document doc)
        {
            var beamsInRows = new List<Tuple<int, List<List<FamilyInstance>>>>();

            try
            {
                foreach (var seg in this.GetBottomPlateSegments(true))
                {
                    // The loop only checks whether the segment has at least one non-null framing
                    // beam. Segments with none contribute no rows.
                    for (int i = 0; i < seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                    {
                        var fb = seg.ProfileCurve.FramingBeamsMngr.FramingBeams[i];
                        if (fb != null)
                        {
                            // The whole segment is grouped once, at its first non-null framing beam.
                            beamsInRows.AddRange(this.GetSegmentBeamsInRows(seg, DefaultFrameInfo.BottomPlateSettings.Block, doc));
                            break;
                        }
                    }
                }
            }
            catch { }
            return beamsInRows;
        }

        /// <summary>
        /// Collects king stud segments and then trimmer stud segments of every opening, in opening
        /// order. Trimmers are marked through TMP_TAG2, so they can still be told apart after the
        /// blanket tagging below.
        /// </summary>
        List<VerticalFrameSegment> GetAllOpeningsKingAndTrimmerSegments()
        {
            var allOpeningsKingAndTrimmerSegments = new List<VerticalFrameSegment>();

            try
            {
                if (this.HasFrameOpenings())
                {
                    foreach (var opening in this.FrameOpenings)
                    {
                        var kingSegments = opening.GetAllKingStudSegments();
                        if (kingSegments != null && kingSegments.Count > 0)
                        {
                            allOpeningsKingAndTrimmerSegments.AddRange(kingSegments);
                        }

                        var trimmerSegments = opening.GetAllTrimmerStudSegments(true);
                        if (trimmerSegments != null && trimmerSegments.Count > 0)
                        {
                            // This runs before the TMP_TAG pass, so trimmer segments end up with
                            // both the trimmer tag in TMP_TAG2 and the king tag in TMP_TAG.
                            trimmerSegments.ForEach(x => x.TMP_TAG2 = GLOBAL_PARAMETERS.TMP_TRIMMER_TAG);
                            allOpeningsKingAndTrimmerSegments.AddRange(trimmerSegments);
                        }
                    }
                }
            }
            catch { }

            // This sits outside the try, so segments collected before a failure are still tagged.
            // Every returned segment, king or trimmer, gets TMP_TAG set to the king tag.
            allOpeningsKingAndTrimmerSegments.ForEach(x => x.TMP_TAG = GLOBAL_PARAMETERS.TMP_KING_TAG);

            return allOpeningsKingAndTrimmerSegments;
        }

        /// <summary>
        /// Pairs every segment of every vertical segment group with the same value,
        /// CommonWallFrameInfo.SPLM, keeping group order. An exception returns the pairs added so
        /// far.
        /// </summary>
        public List<Tuple<VerticalFrameSegment, double>> GetStudsSegmentsWithSpacing()
        {
            var verticalSegments = new List<Tuple<VerticalFrameSegment, double>>();

            try
            {
                foreach (var group in this.VerticalSegmentGroups)
                {
                    group.Segments.ForEach(x => verticalSegments.Add(new Tuple<VerticalFrameSegment, double>(x, this.CommonWallFrameInfo.SPLM)));
                }
            }
            catch { }

            return verticalSegments;
        }

        /// <summary>
        /// Same segments and order as GetStudsSegmentsWithSpacing, with the spacing value dropped.
        /// </summary>
        public List<VerticalFrameSegment> GetStudsSegments()
        {
            var verticalSegments = this.GetStudsSegmentsWithSpacing();
            return verticalSegments.Select(x => x.Item1).ToList();
        }

        /// <summary>
        /// Starts with the stud pairs from GetStudsSegmentsWithSpacing and then appends additional
        /// vertical elements in manager order. Each additional element carries its
        /// LockToElementSettings.Offset in place of SPLM.
        /// </summary>
        public List<Tuple<VerticalFrameSegment, double>> GetVerticalStudsAndAdditionalStudsSegmentsSortedFromStart(Document doc, FamilySymbol framingSymbol, bool addTJoins = true, bool addOpeningStuds = false)
        {
            var segs = new List<Tuple<VerticalFrameSegment, double>>();

            try
            {
                segs.AddRange(GetStudsSegmentsWithSpacing());

                if (this.AdditionalElementsManager?.Vertical != null)
                {
                    foreach (var addVerSet in this.AdditionalElementsManager.Vertical)
                    {
                        if (addVerSet?.CreatedSegment != null)
                        {
                            // Wraps the created segment's curve in a new left-side
                            // VerticalFrameSegment. Its ProfileCurve is then replaced by the
                            // created segment's own ProfileCurve, so both segments refer to the
                            // same ProfileCurve object.
                            var segment = new VerticalFrameSegment(addVerSet.CreatedSegment.ProfileCurve.GetCurve(), 1, Frame.FrameSide.Left, null);
                            segment.ProfileCurve = addVerSet.CreatedSegment.ProfileCurve;
                            segs.Add(new Tuple<VerticalFrameSegment, double>(segment, addVerSet.Settings.LockToElementSettings.Offset));
                        }
                    }
                }
            }
            catch { }

            return segs;
        }
    }
}
