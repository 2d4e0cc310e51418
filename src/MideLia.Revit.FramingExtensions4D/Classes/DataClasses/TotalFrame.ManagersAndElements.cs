/*
 * Gathers the framing members of a wall frame so that callers can select, measure or rebuild them.
 * Most getters walk a group of segment objects, ask each segment for the beams it placed in a
 * document, and return one flat list. Nearly every step runs inside an empty catch, so a failure
 * returns an empty list, a partial list or null instead of throwing. The top and bottom lookups
 * project beam end points onto a line along the frame's bottom-to-top direction to find the
 * highest or lowest point. Nogging and opening getters flatten managers and joined openings into
 * plain lists, and several manager properties are kept out of serialized output.
 */
using MideLia.Common.Serialization;
using MideLia.CompoundStructureExtensions;
using MideLia.ElementExtensions;
using MideLia.Geometry;
using MideLia.Revit.ElementCreation.DirectShape;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.FramingTools;
using MideLia.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media.Media3D;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>
        /// Created on first read and cached in _noggingManagers, so callers never see null here.
        /// Assigning null is allowed, and the next read builds a fresh instance. The constructor
        /// receives this frame and two flags, and this property passes false for both.
        /// </summary>
        public NoggingManagers NoggingManagers
        {
            get
            {
                if (this._noggingManagers == null)
                {
                    this._noggingManagers = new NoggingManagers(this, false, false);
                }
                return this._noggingManagers;
            }
            set
            {
                this._noggingManagers = value;
            }
        }
        /// <summary>
        /// Lazily built like NoggingManagers, but the first flag passed to the constructor is true.
        /// Setting it to null makes the next read create a new instance.
        /// </summary>
        public NoggingManagers VerticalNoggingManagers
        {
            get
            {
                if (this._verticalNoggingManagers == null)
                {
                    this._verticalNoggingManagers = new NoggingManagers(this, true, false);
                }
                return this._verticalNoggingManagers;
            }
            set
            {
                this._verticalNoggingManagers = value;
            }
        }
        /// <summary>
        /// Lazily built like NoggingManagers, but here only the second flag passed to the
        /// constructor is true.
        /// </summary>
        public NoggingManagers CutOpeningNoggingManagers
        {
            get
            {
                if (this._cutOpeningNoggingManagers == null)
                {
                    this._cutOpeningNoggingManagers = new NoggingManagers(this, false,true );
                }
                return this._cutOpeningNoggingManagers;
            }
            set
            {
                this._cutOpeningNoggingManagers = value;
            }
        }

        public NoggingsManager VerticalNoggingManager { get; set; }
        public NoggingsManager VerticalFreeNoggingManager { get; set; }


        /// <summary>
        /// Serializers and designers that follow the ShouldSerialize{Property} pattern call this
        /// and skip VerticalNoggingManager because it returns false. EditorBrowsable(Never) hides
        /// the method from IntelliSense.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeVerticalNoggingManager()
        {
            return false;
        }
        /// <summary>
        /// Returns false, so pattern-aware serializers leave CutOpeningsManager, declared at the
        /// end of this class, out of the output.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeCutOpeningsManager()
        {
            return false;
        }
        /// <summary>
        /// Keeps NoggingManager out of serialized output. The seven methods that follow do the same
        /// for NoggingManager2 through NoggingManager8.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeNoggingManager()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeNoggingManager2()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeNoggingManager3()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeNoggingManager4()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeNoggingManager5()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeNoggingManager6()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeNoggingManager7()
        {
            return false;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeNoggingManager8()
        {
            return false;
        }
        /// <summary>
        /// All eight of these single managers are excluded from serialization by the
        /// ShouldSerialize methods above.
        /// </summary>
        public NoggingsManager NoggingManager { get; set; }
        public NoggingsManager NoggingManager2 { get; set; }
        public NoggingsManager NoggingManager3 { get; set; }
        public NoggingsManager NoggingManager4 { get; set; }
        public NoggingsManager NoggingManager5 { get; set; }
        public NoggingsManager NoggingManager6 { get; set; }
        public NoggingsManager NoggingManager7 { get; set; }
        public NoggingsManager NoggingManager8 { get; set; }

        public AdditionalElementManager AdditionalElementsManager { get; set; }
        public VerticalHolesManager VerticalHoleManager { get; set; }
        public VerticalHolesManager DetailsOnHorizontalManager { get; set; }
        public VerticalHolesManager DetailsOnStudsJoistsManager { get; set; }
        /// <summary>
        /// Groups the additional vertical support studs by GroupUid and wraps each group in a
        /// SupportStudGroup whose base stud has the smallest NumberInGroup. For a group numbered 2,
        /// 0, 1, the stud numbered 0 becomes the base. It returns an empty list when there is no
        /// manager or stud list, or when the outer loop throws before any group is added.
        /// </summary>
        public List<SupportStudGroup> GetAditionalSupportStudGroups()
        {
            var supports = new List<SupportStudGroup>();
            try
            {
                if (AdditionalElementsManager?.VerticalSupportStuds != null)
                {
                    var groups = AdditionalElementsManager.VerticalSupportStuds.GroupBy(x => x.GroupUid);

                    foreach (var group in groups)
                    {
                        // Stays null if the Min or FirstOrDefault lookup throws, and the group is
                        // still added with a null base stud.
                        AdditionalVerticalAdditionalStudCreateData baseStud = null;
                        try
                        {
                            var minNumber = group.Min(x => x.NumberInGroup);
                            // When several studs share the minimum number, FirstOrDefault takes
                            // the first one in group order.
                            baseStud = group.FirstOrDefault(x => x.NumberInGroup == minNumber);
                        }
                        catch { }

                        supports.Add(new SupportStudGroup(baseStud, group));
                    }
                }
            }
            catch { }
            return supports;
        }

        public AdditionalDetailsManager AdditionalDetailsManager { get; set; }

        /// <summary>
        /// Reads the additional elements of the totalWallFrame argument, not of this instance.
        /// Studs whose CreatedSegment or ProfileCurve is null are skipped.
        /// </summary>
        public List<FamilyInstance> GetAdditionalVerticalSupportBeams(Document doc, TotalFrame totalWallFrame)
        {
            var beams = new List<FamilyInstance>();
            try
            {
                if (totalWallFrame.AdditionalElementsManager != null && totalWallFrame.AdditionalElementsManager.VerticalSupportStuds != null)
                {
                    foreach (var stud in totalWallFrame.AdditionalElementsManager.VerticalSupportStuds)
                    {
                        if (stud.CreatedSegment?.ProfileCurve != null)
                        {
                            // Each segment returns the beams it created in doc. An exception
                            // partway through ends the loop, and the method returns the beams
                            // collected so far.
                            beams.AddRange(stud.CreatedSegment.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch { }
            return beams;
        }
        /// <summary>
        /// Flattens the beams of every segment in every vertical segment group of the given frame.
        /// If one segment throws, the outer catch stops the walk and the beams gathered before it
        /// are returned.
        /// </summary>
        public List<FamilyInstance> GetVerticalBeams(Document doc, TotalFrame totalWallFrame)
        {
            var allVerticalBeams = new List<FamilyInstance>();
            try
            {
                if (totalWallFrame.VerticalSegmentGroups != null)
                {
                    foreach (var group in totalWallFrame.VerticalSegmentGroups)
                    {
                        group.Segments.ForEach(x => { allVerticalBeams.AddRange(x.GetAllBeams(doc)); });
                    }
                }
            }
            catch { }
            return allVerticalBeams;
        }
        /// <summary>
        /// Collects the beams of this frame's side segments. It returns an empty list when
        /// SideSegments is null.
        /// </summary>
        public List<FamilyInstance> GetAllSideSegmentsBeams(Document doc)
        {
            var beams = new List<FamilyInstance>();
            try
            {
                if (SideSegments != null)
                {
                    foreach (var item in SideSegments)
                    {
                        beams.AddRange(item.GetAllBeams(doc));
                    }
                }
            }
            catch { }
            return beams;
        }
        /// <summary>
        /// Takes all bottom plate beams (with the flag passed as true) and returns the one with an
        /// end point lowest along FrameHostBottomToTopDirection. The point argument receives that
        /// end point, or null if no beam qualifies or an error occurs.
        /// </summary>
        public FamilyInstance GetBottomProfileMostLowestZBeam(Document doc, out XYZ point, XYZ FrameHostBottomToTopDirection)
        {
            FamilyInstance lowestBeam = null;
            point = null;
            try
            {
                var allBeams = GetAllBottomPlateBeams(doc, true);
                if (allBeams != null)
                {
                    lowestBeam = FindBeamWithLowestZ(allBeams, out point, FrameHostBottomToTopDirection);
                }
            }
            catch { }
            return lowestBeam;
        }
        /// <summary>
        /// Same approach as the bottom lookup, but it uses the top plate beams, including the top
        /// cover, and picks the end point highest along the direction.
        /// </summary>
        internal FamilyInstance GetTopProfileMostBiggestZBeam(Document doc, out XYZ topBiggestZPoint, XYZ FrameHostBottomToTopDirection)
        {
            FamilyInstance biggestBeam = null;
            topBiggestZPoint = null;
            try
            {
                var allBeams = GetAllTopPlateBeams(doc);
                if (allBeams != null)
                {
                    biggestBeam = FindBeamWithBiggestZ(allBeams, out topBiggestZPoint, FrameHostBottomToTopDirection);
                }
            }
            catch { }
            return biggestBeam;
        }
        /// <summary>
        /// Measures height along the frame direction instead of world Z. Each end point is
        /// projected onto an unbounded line through the origin along FrameHostBottomToTopDirection,
        /// and the code takes its distance to a reference point 1000 units in the opposite
        /// direction. A larger distance means higher. With direction (0,0,1) the reference is
        /// (0,0,-1000), so an end at z=3 scores 1003 and one at z=10 scores 1010, and the z=10 end
        /// wins.
        /// </summary>
        private FamilyInstance FindBeamWithBiggestZ(List<FamilyInstance> allBeams, out XYZ topBiggestZPoint, XYZ FrameHostBottomToTopDirection)
        {
            FamilyInstance biggestBeam = null;
            double biggestZ = double.MinValue;
            topBiggestZPoint = null;
            try
            {
                var frameCenterLine = LineUtils.NewLineUnbound(XYZ.Zero, FrameHostBottomToTopDirection);

                // The reference sits on the negative side of the direction, so points further up
                // the frame end up further away from it.
                var up = XYZ.Zero + FrameHostBottomToTopDirection.Negate() * 1000;
                if (allBeams != null)
                {
                    foreach (var item in allBeams)
                    {
                        try
                        {
                            var curve = LocationUtils.GetLocationCurveCurve(item);
                            if (curve != null)
                            {
                                var start = CurveUtils.GetEndPoint(curve, 0);
                                var end = CurveUtils.GetEndPoint(curve, 1);

                                // A failed projection leaves double.MinValue. That value never
                                // beats the running maximum, so the endpoint is ignored.
                                var startProjected = double.MinValue;
                                var endProjected = double.MinValue;

                                try
                                {
                                    startProjected = ProjectionUtils.GetPointProjected(frameCenterLine, start).DistanceTo(up);
                                }
                                catch { }
                                try
                                {
                                    endProjected = ProjectionUtils.GetPointProjected(frameCenterLine, end).DistanceTo(up);
                                }
                                catch { }

                                // The start point is checked before the end point. With a strict
                                // greater-than, the first end point reaching a given score is kept
                                // on ties.
                                if (startProjected > biggestZ)
                                {
                                    biggestZ = startProjected;
                                    topBiggestZPoint = start;
                                    biggestBeam = item;
                                }
                                if (endProjected > biggestZ)
                                {
                                    biggestZ = endProjected;
                                    topBiggestZPoint = end;
                                    biggestBeam = item;
                                }
                            }
                        }
                        catch
                        {

                        }


                    }

                }
            }
            catch { }
            return biggestBeam;
        }

        /// <summary>
        /// Uses the same projection scheme as FindBeamWithBiggestZ, but the reference point is 1000
        /// units along the direction. The lowest point is therefore the one furthest from it, which
        /// is why lowestZ grows as a maximum. With direction (0,0,1) the reference is (0,0,1000),
        /// so an end at z=3 scores 997 and one at z=10 scores 990, and the z=3 end is chosen.
        /// </summary>
        private FamilyInstance FindBeamWithLowestZ(List<FamilyInstance> allBeams, out XYZ pont, XYZ frameHostBottomToTopDirection)
        {
            FamilyInstance lowestBeam = null;
            double lowestZ = Double.MinValue;
            pont = null;
            try
            {
                var frameCenterLine = LineUtils.NewLineUnbound(XYZ.Zero, frameHostBottomToTopDirection);

                var up = XYZ.Zero + frameHostBottomToTopDirection * 1000;
                if (allBeams != null)
                {
                    foreach (var item in allBeams)
                    {
                        try
                        {
                            var curve = LocationUtils.GetLocationCurveCurve(item);
                            if (curve != null)
                            {
                                var start = CurveUtils.GetEndPoint(curve, 0);
                                var end = CurveUtils.GetEndPoint(curve, 1);

                                var startProjected = double.MinValue;
                                var endProjected = double.MinValue;

                                try
                                {
                                    startProjected = ProjectionUtils.GetPointProjected(frameCenterLine, start).DistanceTo(up);
                                }
                                catch { }
                                try
                                {
                                    endProjected = ProjectionUtils.GetPointProjected(frameCenterLine, end).DistanceTo(up);
                                }
                                catch { }



                                // Keeps the largest distance to the upper reference, which is the
                                // lowest point along the direction. Ties keep the earlier end
                                // point.
                                if (startProjected > lowestZ)
                                {
                                    lowestZ = startProjected;

                                    pont = start;
                                    lowestBeam = item;
                                }
                                if (endProjected > lowestZ)
                                {
                                    lowestZ = endProjected;

                                    pont = end;
                                    lowestBeam = item;
                                }
                            }
                        }
                        catch
                        {

                        }


                    }

                }
            }
            catch { }
            return lowestBeam;

        }
        /// <summary>
        /// Collects beams from the left top profile group, then the right one, and then the top
        /// cover when includeCover is true. The non-short-circuit &amp; still evaluates both
        /// operands, and the result is the same as with &amp;&amp;.
        /// </summary>
        public List<FamilyInstance> GetAllTopPlateBeams(Document doc, bool includeCover = true)
        {
            var allTopBeams = new List<FamilyInstance>();
            try
            {
                if (TopLeftProfileSegmentGroup != null)
                {
                    TopLeftProfileSegmentGroup.Segments.ForEach(x => { allTopBeams.AddRange(x.GetAllBeams(doc)); });
                }
                if (TopRightProfileSegmentGroup != null)
                {
                    TopRightProfileSegmentGroup.Segments.ForEach(x => { allTopBeams.AddRange(x.GetAllBeams(doc)); });
                }
                if (TopCover != null & includeCover)
                {
                    allTopBeams.AddRange(GetAllTopCoverBeams(doc));
                }
            }
            catch { }
            return allTopBeams;
        }

        /// <summary>
        /// Collects the cover's right group before its left group. A failure inside either group is
        /// swallowed by the inner catch, and the beams gathered so far are returned.
        /// </summary>
        public List<FamilyInstance> GetAllTopCoverBeams(Document doc)
        {
            var allTopBeams = new List<FamilyInstance>();
            try
            {
                if (TopCover != null)
                {
                    try
                    {
                        if (TopCover.RightSegmentGroup != null)
                        {
                            TopCover.RightSegmentGroup.Segments.ForEach(x => { allTopBeams.AddRange(x.GetAllBeams(doc)); });

                        }
                        if (TopCover.LeftSegmentGroup != null)
                        {
                            TopCover.LeftSegmentGroup.Segments.ForEach(x => { allTopBeams.AddRange(x.GetAllBeams(doc)); });
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch { }
            return allTopBeams;
        }
        /// <summary>
        /// Finds the nogging segment whose beam start point has the largest world Z. It then
        /// returns the beams of every nogging segment with the same LeftUID and RightUID pair, so
        /// all noggings in the same left-to-right bay are returned together. The list is empty when
        /// no nogging manager is non-null or no nogging qualifies.
        /// </summary>
        internal List<FamilyInstance> GetNoggingsBiggestZ(Document doc)
        {
            var biggestNoggings = new List<FamilyInstance>();
            try
            {

                // Uses the same manager selection flags as GetAllNoggingSegments, so the search
                // and the segment list cover the same managers.
                if (GetNoggingManagers(true, false, false, false).Any(nm => nm != null))
                {
                    double biggestZ;
                    List<HorizontalFrameSegment> noggings = GetAllNoggingSegments();
                    var biggesNogging = GetNoggingBiggestZ(doc, noggings, out biggestZ);
                    if (biggesNogging != null)
                    {
                        // Matching on both UIDs gathers every segment between the same two
                        // bounding members, not only the winning one.
                        var foundNoggings = noggings.FindAll((x) => { return x.LeftUID == biggesNogging.LeftUID && x.RightUID == biggesNogging.RightUID; }).ToList();
                        if (foundNoggings.Any())
                        {
                            foundNoggings.ForEach(x => { biggestNoggings.AddRange(x.GetAllBeams(doc)); });
                        }
                    }
                }
            }
            catch { }
            return biggestNoggings;
        }

        /// <summary>
        /// Flattens Noggings and Noggings2 from each selected manager, using the HasNoggings checks
        /// to skip empty ones. The optional filter receives the manager list and may return a
        /// reduced or reordered list before flattening. Unlike most getters in this class, this
        /// method has no catch, so exceptions reach the caller.
        /// </summary>
        public List<HorizontalFrameSegment> GetAllNoggingSegments(Func<List<NoggingsManager>, List<NoggingsManager>> filterNoggingManagers = null)
        {
            List<HorizontalFrameSegment> noggings = new List<HorizontalFrameSegment>();
            var noggingManagers = GetNoggingManagers(true, false, false, false);
            if (filterNoggingManagers != null)
            {
                noggingManagers = filterNoggingManagers(noggingManagers);
            }
            foreach (NoggingsManager item in noggingManagers)
            {
                if (NoggingsManagerUtils.HasNoggings(item))
                {
                    noggings.AddRange(item.Noggings);
                }
                if (NoggingsManagerUtils.HasNoggings2(item))
                {
                    noggings.AddRange(item.Noggings2);
                }
            }

            return noggings;
        }
        /// <summary>
        /// Same flattening as GetAllNoggingSegments, but only the last selection flag passed to
        /// GetNoggingManagers is true, and there is no filter hook.
        /// </summary>
        public List<HorizontalFrameSegment> GetAllVerticalNoggingSegments()
        {
            List<HorizontalFrameSegment> noggings = new List<HorizontalFrameSegment>();
            var noggingManagers = GetNoggingManagers(false, false, false, true);
            foreach (NoggingsManager item in noggingManagers)
            {
                if (NoggingsManagerUtils.HasNoggings(item))
                {
                    noggings.AddRange(item.Noggings);
                }
                if (NoggingsManagerUtils.HasNoggings2(item))
                {
                    noggings.AddRange(item.Noggings2);
                }
            }

            return noggings;
        }

        /// <summary>
        /// Compares only the start point's world Z for each beam of each nogging. A strictly higher
        /// start replaces the current best. An equal start (by DoubleUtilities tolerance) also
        /// replaces it, unless VectorUtils.GetVector between the stored best point and this start
        /// is almost equal to the curve's own vector, in which case the beam is skipped. biggestZ
        /// holds the winning Z, or double.MinValue when nothing qualified.
        /// </summary>
        private HorizontalFrameSegment GetNoggingBiggestZ(Document doc, List<HorizontalFrameSegment> noggings, out double biggestZ)
        {
            HorizontalFrameSegment biggestNogging = null;
            // Starts as null and is only read in the tie branch, after an earlier beam has set it.
            var biggestPoint = default(XYZ);
            biggestZ = Double.MinValue;
            foreach (HorizontalFrameSegment item in noggings)
            {
                if (item != null && item.ProfileCurve != null)
                {
                    var curves = item.GetAllBeams(doc);
                    if (curves != null)
                    {
                        foreach (var curv in curves)
                        {
                            try
                            {
                                if (curv != null)
                                {

                                    var curve = LocationUtils.GetLocationCurveCurve(curv);
                                    if (curve != null)
                                    {
                                        var start = CurveUtils.GetEndPoint(curve, 0);
                                        var end = CurveUtils.GetEndPoint(curve, 1);

                                        // The first beam always passes here because biggestZ
                                        // starts at double.MinValue.
                                        if (start.Z > biggestZ || DoubleUtilities.IsDoublesEqual(start.Z, biggestZ))
                                        {
                                            if (DoubleUtilities.IsDoublesEqual(start.Z, biggestZ))
                                            {
                                                if (VectorUtils.GetVector(biggestPoint, start).IsAlmostEqualTo(VectorUtils.GetVectorOfCurve(curve)))
                                                {
                                                    continue;
                                                }

                                            }
                                            biggestNogging = item;
                                            biggestPoint = start;
                                            biggestZ = start.Z;
                                        }

                                    }
                                }

                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            return biggestNogging;
        }
        /// <summary>
        /// Returns the bracing manager's own list of beams, or a new empty list when there is no
        /// manager or the call throws.
        /// </summary>
        public List<FamilyInstance> GetBracingBeams(Document doc)
        {
            try
            {
                if (BracingManager != null)
                {
                    return BracingManager.GetAllBeams(doc);
                }
            }
            catch { }
            return new List<FamilyInstance>();
        }
        /// <summary>
        /// Same as GetBracingBeams, but for the bracing group manager.
        /// </summary>
        public List<FamilyInstance> GetBracingGroupBeams(Document doc)
        {
            try
            {
                if (BracingGroupManager != null)
                {
                    return BracingGroupManager.GetAllBeams(doc);
                }
            }
            catch { }
            return new List<FamilyInstance>();

        }
        /// <summary>
        /// Given the UID of a top profile segment, returns the UID of the last segment of the
        /// opposite side. A UID found on the left gives the right group's last segment, and one
        /// found on the right gives the left group's last segment. It returns null when the UID is
        /// found in neither group, or when a group is null or empty, because Last() throws on an
        /// empty sequence and the catch absorbs it.
        /// </summary>
        internal string SearchNextTopProfileSegment(string uid)
        {
            try
            {
                var left = ProfileSegmentUtils.FindLeft(TopLeftProfileSegmentGroup, uid);
                if (left != null)
                {
                    return TopRightProfileSegmentGroup.Segments.Last().UID;
                }
                else
                {
                    var right = ProfileSegmentUtils.FindRight(TopRightProfileSegmentGroup, uid);
                    if (right != null)
                    {
                        return TopLeftProfileSegmentGroup.Segments.Last().UID;
                    }
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Mirrors SearchNextTopProfileSegment for the bottom profile groups, with the same null
        /// result on unknown UIDs or missing or empty groups.
        /// </summary>
        internal string SearchNextBottomProfileSegment(string uid)
        {
            try
            {
                var left = ProfileSegmentUtils.FindLeft(BottomLeftProfileSegmentGroup, uid);
                if (left != null)
                {
                    return BottomRightProfileSegmentGroup.Segments.Last().UID;
                }
                else
                {
                    var right = ProfileSegmentUtils.FindRight(BottomRightProfileSegmentGroup, uid);
                    if (right != null)
                    {
                        return BottomLeftProfileSegmentGroup.Segments.Last().UID;
                    }
                }
            }
            catch { }
            return null;
        }

        #region Openings

        /// <summary>
        /// For a joined opening, adds the header of each shared segment in its header pool. Any
        /// other opening contributes its own OpeningHeader, and that value is added even when it is
        /// null. It returns an empty list when HasFrameOpenings is false.
        /// </summary>
        internal List<OpeningHeader> GetAllOpeningHeaders()
        {

            var headers = new List<OpeningHeader>();
            try
            {
                if (HasFrameOpenings())
                {
                    foreach (var opening in FrameOpenings)
                    {
                        if (opening.IsJoinedOpening())
                        {
                            opening.JoinedOpening.HeaderPool.SharedSegments.ForEach(x => { headers.Add(x.Header); });
                        }
                        else
                        {
                            headers.Add(opening.OpeningHeader);
                        }
                    }
                }
            }
            catch
            {

            }
            return headers;
        }
        /// <summary>
        /// Follows the same joined and single split as GetAllOpeningHeaders, but reads the top
        /// support pool and TopSupportHeader.
        /// </summary>
        internal List<OpeningHeader> GetAllOpeningTopSupportHeaders()
        {

            var headers = new List<OpeningHeader>();
            try
            {
                if (HasFrameOpenings())
                {
                    foreach (var opening in FrameOpenings)
                    {
                        if (opening.IsJoinedOpening())
                        {
                            opening.JoinedOpening.TopSupportPool.SharedSegments.ForEach(x => { headers.Add(x.Header); });
                        }
                        else
                        {
                            headers.Add(opening.TopSupportHeader);
                        }
                    }
                }
            }
            catch
            {

            }
            return headers;
        }

        /// <summary>
        /// Follows the same split for sills. Joined openings add the sill of each shared segment in
        /// the sill pool, and other openings add OpeningSill.
        /// </summary>
        internal List<OpeningSill> GetAllOpeningSils()
        {
            var sills = new List<OpeningSill>();
            try
            {
                if (HasFrameOpenings())
                {
                    foreach (var opening in FrameOpenings)
                    {
                        if (opening.IsJoinedOpening())
                        {
                            opening.JoinedOpening.SillPool.SharedSegments.ForEach(x => { sills.Add(x.Sill); });
                        }
                        else
                        {
                            sills.Add(opening.OpeningSill);
                        }
                    }
                }
            }
            catch
            {

            }
            return sills;
        }

        /// <summary>
        /// Only non-joined openings with a non-null SillFrame contribute. Joined openings add
        /// nothing here.
        /// </summary>
        internal List<OpeningHeaderFrame> GetAllOpeningSillFrames()
        {
            var frames = new List<OpeningHeaderFrame>();
            try
            {
                if (HasFrameOpenings())
                {
                    foreach (var opening in FrameOpenings)
                    {
                        if (opening.IsJoinedOpening() == false)
                        {
                            if (opening.SillFrame != null)
                            {
                                frames.Add(opening.SillFrame);
                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return frames;
        }
        #endregion
        /// <summary>
        /// Excluded from serialization by ShouldSerializeCutOpeningsManager above.
        /// </summary>
        public NoggingsManager CutOpeningsManager { get; set; }
        /// <summary>
        /// The opening getters in this class only walk this list when HasFrameOpenings returns
        /// true.
        /// </summary>
        public List<FrameOpening> FrameOpenings { get; set; }
        public List<BottomProfileNode> BottomProfileNodes { get; set; }
        public List<TopProfileNode> TopProfileNodes { get; set; }
    }
}
