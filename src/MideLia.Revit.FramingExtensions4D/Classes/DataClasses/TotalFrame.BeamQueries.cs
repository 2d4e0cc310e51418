/*
 * Gathers the Revit beam instances and profile segments that make up a wall frame, sorted by role:
 * vertical segment groups, T-joins, noggings, bottom and top plates, the bottom pad, the top
 * cover, ridges and additional elements. Each query builds a new list and walks nullable groups or
 * managers, appending whatever each segment's or manager's GetAllBeams(doc) returns. Most queries
 * wrap the walk in an empty catch, so an exception ends the walk and the caller gets whatever was
 * gathered before it. Composite queries call the narrower ones in a fixed order, and that order is
 * the order of the results. Plate and ridge queries read this instance's groups, while the ridge
 * and additional-element queries read the TotalFrame passed in.
 */
using MideLia.Common;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using System.Collections.Generic;
using System.Linq;
using System;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using System.Windows.Media.Media3D;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>
        /// Walks every vertical segment group and appends each segment's beams. It has no
        /// try/catch, so unlike GetVerticalBeams an exception from a group or segment reaches the
        /// caller. A null VerticalSegmentGroups gives an empty list.
        /// </summary>
        public List<FamilyInstance> GetVerticalFrameBeams(Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();
            if (VerticalSegmentGroups != null)
            {
                foreach (var group in VerticalSegmentGroups)
                {
                    group.Segments.ForEach(x =>
                    {
                        allBeams.AddRange(x.GetAllBeams(doc));
                    });
                }
            }
            return allBeams;
        }

        /// <summary>
        /// Same walk as GetVerticalFrameBeams, but any exception is swallowed and the beams
        /// collected up to that point are returned.
        /// </summary>
        public List<FamilyInstance> GetVerticalBeams(Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();
            try
            {
                if (VerticalSegmentGroups != null)
                {
                    foreach (var group in VerticalSegmentGroups)
                    {
                        group.Segments.ForEach(x =>
                        {
                            allBeams.AddRange(x.GetAllBeams(doc));
                        });
                    }
                }
            }
            catch
            {
            }

            return allBeams;
        }

        /// <summary>
        /// Returns the T-join manager's beams, or an empty list when there is no manager or its
        /// lookup throws.
        /// </summary>
        public List<FamilyInstance> GetTJoinBeams(Document doc)
        {
            var t = new List<FamilyInstance>();
            try
            {
                if (TJoinsManger != null)
                {
                    t.AddRange(TJoinsManger.GetAllBeams(doc));
                }
            }
            catch
            {
            }

            return t;
        }
        /// <summary>
        /// Uses the GetNoggingManagers flag pattern with only the fourth argument true. Null
        /// managers in the result are skipped.
        /// </summary>
        public List<FamilyInstance> GetVerticalNoggingBeams(Document doc)
        {
            var t = new List<FamilyInstance>();
            try
            {
                // If one manager throws, the managers after it are not visited.
                foreach (NoggingsManager nm in GetNoggingManagers(false, false, false, true))
                {
                    if (nm != null)
                    {
                        t.AddRange(nm.GetAllBeams(doc));
                    }
                }
            }
            catch
            {
            }

            return t;
        }

        /// <summary>
        /// Same walk as GetVerticalNoggingBeams, with only the third flag set.
        /// </summary>
        public List<FamilyInstance> GetCutOpeningNoggingBeams(Document doc)
        {
            var t = new List<FamilyInstance>();
            try
            {
                foreach (NoggingsManager nm in GetNoggingManagers(false, false, true, false))
                {
                    if (nm != null)
                    {
                        t.AddRange(nm.GetAllBeams(doc));
                    }
                }
            }
            catch
            {
            }

            return t;
        }

        /// <summary>
        /// Reads the single vertical free-nogging manager directly instead of going through
        /// GetNoggingManagers.
        /// </summary>
        public List<FamilyInstance> GetVerticalFreeNoggingBeams(Document doc)
        {
            var t = new List<FamilyInstance>();
            try
            {
                if (VerticalFreeNoggingManager != null)
                {
                    t.AddRange(VerticalFreeNoggingManager.GetAllBeams(doc));
                }
            }
            catch
            {
            }

            return t;
        }

        /// <summary>
        /// Same walk as GetVerticalNoggingBeams, with only the first flag set.
        /// </summary>
        public List<FamilyInstance> GetHorizontalNoggingBeams(Document doc)
        {
            var t = new List<FamilyInstance>();
            try
            {
                foreach (NoggingsManager nm in GetNoggingManagers(true, false, false, false))
                {
                    if (nm != null)
                    {
                        t.AddRange(nm.GetAllBeams(doc));
                    }
                }
            }
            catch
            {
            }

            return t;
        }

        /// <summary>
        /// Horizontal nogging beams come first, then cut-opening beams. Both helpers catch their
        /// own errors, so each contributes at least an empty list.
        /// </summary>
        public List<FamilyInstance> GetNoggingAndOpeningBeams(Document doc)
        {
            var t = new List<FamilyInstance> { 
            };
            try
            {
                t.AddRange(GetHorizontalNoggingBeams(doc));
                t.AddRange(GetCutOpeningNoggingBeams(doc));
            }
            catch
            {
            }

            return t;
        }

        /// <summary>
        /// The list returned by GetAllTopPlateBeams is extended in place with the bottom-plate
        /// beams, so top beams precede bottom beams. The pad flag is passed to both calls.
        /// </summary>
        public List<FamilyInstance> GetAllTopBottomPlateBeams(Document doc, bool includeTopBottomPad = true)
        {
            var t = GetAllTopPlateBeams(doc, includeTopBottomPad);

            t.AddRange(GetAllBottomPlateBeams(doc, includeTopBottomPad));

            return t;
        }

        /// <summary>
        /// Order of results: right group, then left group, then pad beams (optional), then uncut
        /// bottom-plate beams. A throw part way through drops every later source.
        /// </summary>
        public List<FamilyInstance> GetAllBottomPlateBeams(Document doc, bool includeBottomPad = true)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();
            try
            {
                if (BottomRightProfileSegmentGroup != null)
                {
                    BottomRightProfileSegmentGroup.Segments.ForEach(x =>
                    {
                        allBeams.AddRange(x.GetAllBeams(doc));
                    });
                }
                if (BottomLeftProfileSegmentGroup != null)
                {
                    BottomLeftProfileSegmentGroup.Segments.ForEach(x =>
                    {
                        allBeams.AddRange(x.GetAllBeams(doc));
                    });
                }
                // GetAllBottomPadBeams also brings in the pad's uncut beams, so turning the flag
                // off leaves those out as well.
                if (includeBottomPad)
                {
                    allBeams.AddRange(GetAllBottomPadBeams(doc));
                }

                // Uncut segments are added regardless of includeBottomPad, because they belong to
                // the plate groups and not to the pad.
                allBeams.AddRange(GetAllBottomPlateUnCutBeams(doc));
            }
            catch
            {
            }

            return allBeams;
        }
        /// <summary>
        /// Right pad group, then left pad group, then pad uncut beams. The inner catch means a
        /// failure inside the pad stops only the remaining pad sources.
        /// </summary>
        public List<FamilyInstance> GetAllBottomPadBeams(Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();
            try
            {
                if (BottomPad != null)
                {
                    try
                    {
                        if (BottomPad.RightSegmentGroup != null)
                        {
                            BottomPad.RightSegmentGroup.Segments.ForEach(x =>
                            {
                                allBeams.AddRange(x.GetAllBeams(doc));
                            });
                        }
                        if (BottomPad.LeftSegmentGroup != null)
                        {
                            BottomPad.LeftSegmentGroup.Segments.ForEach(x =>
                            {
                                allBeams.AddRange(x.GetAllBeams(doc));
                            });
                        }

                        // The helper rereads BottomPad and selects uncut segments from both pad
                        // groups.
                        allBeams.AddRange(GetAllBottomPadUnCutBeams(doc));
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            return allBeams;
        }


        /// <summary>
        /// Left segments keep their stored order and right segments are appended reversed. Example:
        /// left [L1, L2] and right [R1, R2] give [L1, L2, R2, R1], followed by any uncut segments
        /// when getUncutAlso is true.
        /// </summary>
        public List<ProfileSegment> GetBottomPlateSegments(bool getUncutAlso = true)
        {
            List<ProfileSegment> allSegments = new List<ProfileSegment>();
            try
            {
                if (BottomLeftProfileSegmentGroup != null && BottomLeftProfileSegmentGroup.Segments != null)
                {
                    allSegments.AddRange(BottomLeftProfileSegmentGroup.Segments);
                }

                if (BottomRightProfileSegmentGroup != null && BottomRightProfileSegmentGroup.Segments != null)
                {
                    // Reversing a copy leaves the group's own Segments list in its original order
                    // for other readers.
                    List<BottomProfileSegment> x = new List<BottomProfileSegment>(BottomRightProfileSegmentGroup.Segments);
                    x.Reverse();

                    allSegments.AddRange(x);
                }

                if (getUncutAlso)
                {
                    allSegments.AddRange(GetBottomPlateUnCutSegments());
                }
            }
            catch
            {
            }

            return allSegments;
        }


        /// <summary>
        /// Unlike the plate version, the right pad group is appended in stored order, not reversed.
        /// Uncut pad segments are appended whenever a pad exists.
        /// </summary>
        public List<ProfileSegment> GetBottomPadSegments()
        {
            List<ProfileSegment> allSegments = new List<ProfileSegment>();
            try
            {
                if (BottomPad != null)
                {
                    if (BottomPad.LeftSegmentGroup != null && BottomPad.LeftSegmentGroup.Segments != null)
                    {
                        allSegments.AddRange(BottomPad.LeftSegmentGroup.Segments);
                    }

                    if (BottomPad.RightSegmentGroup != null && BottomPad.RightSegmentGroup.Segments != null)
                    {
                        allSegments.AddRange(BottomPad.RightSegmentGroup.Segments);
                    }

                    // GetBottomPadUnCutSegments checks BottomPad again on its own.
                    List<ProfileSegment> x = GetBottomPadUnCutSegments();

                    allSegments.AddRange(x);
                }
            }
            catch
            {
            }

            return allSegments;
        }

        /// <summary>
        /// Same left-then-reversed-right ordering as GetBottomPlateSegments, but uncut segments are
        /// never included.
        /// </summary>
        public List<ProfileSegment> GetTopPlateSegments()
        {
            List<ProfileSegment> allSegments = new List<ProfileSegment>();
            try
            {
                if (TopLeftProfileSegmentGroup != null && TopLeftProfileSegmentGroup.Segments != null)
                {
                    allSegments.AddRange(TopLeftProfileSegmentGroup.Segments);
                }

                if (TopRightProfileSegmentGroup != null && TopRightProfileSegmentGroup.Segments != null)
                {
                    // Reverses a copy, so TopRightProfileSegmentGroup.Segments is not reordered.
                    List<TopProfileSegment> x = new List<TopProfileSegment>(TopRightProfileSegmentGroup.Segments);
                    x.Reverse();

                    allSegments.AddRange(x);
                }
            }
            catch
            {
            }

            return allSegments;
        }

        /// <summary>
        /// Left then right top-cover segments, both in stored order. A null TopCover gives an empty
        /// list.
        /// </summary>
        public List<ProfileSegment> GetTopCoverPlateSegments()
        {
            List<ProfileSegment> allSegments = new List<ProfileSegment>();
            try
            {
                if (TopCover != null)
                {
                    if (TopCover.LeftSegmentGroup != null && TopCover.LeftSegmentGroup.Segments != null)
                    {
                        allSegments.AddRange(TopCover.LeftSegmentGroup.Segments);
                    }

                    if (TopCover.RightSegmentGroup != null && TopCover.RightSegmentGroup.Segments != null)
                    {
                        allSegments.AddRange(TopCover.RightSegmentGroup.Segments);
                    }
                }
            }
            catch
            {
            }

            return allSegments;
        }

        /// <summary>
        /// Private helper for GetAllBottomPlateBeams. It expands each selected uncut segment into
        /// beams and skips null entries.
        /// </summary>
        List<FamilyInstance> GetAllBottomPlateUnCutBeams(Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();
            try
            {
                List<ProfileSegment> bottomPlateUnCutSegments = GetBottomPlateUnCutSegments();

                foreach (var x in bottomPlateUnCutSegments)
                {
                    if (x != null)
                    {
                        allBeams.AddRange(x.GetAllBeams(doc));
                    }
                }
            }
            catch
            {
            }

            return allBeams;
        }
        /// <summary>
        /// Private counterpart of the helper above for the bottom pad, used by
        /// GetAllBottomPadBeams.
        /// </summary>
        List<FamilyInstance> GetAllBottomPadUnCutBeams(Document doc)
        {
            List<FamilyInstance> allBeams = new List<FamilyInstance>();
            try
            {
                List<ProfileSegment> bottomPadUnCutSegments = GetBottomPadUnCutSegments();

                foreach (var x in bottomPadUnCutSegments)
                {
                    if (x != null)
                    {
                        allBeams.AddRange(x.GetAllBeams(doc));
                    }
                }
            }
            catch
            {
            }

            return allBeams;
        }
        /// <summary>
        /// Each group has its own try, so a failure on the left side does not prevent the right
        /// side from being read. Left results come before right results.
        /// </summary>
        public List<ProfileSegment> GetBottomPlateUnCutSegments()
        {
            List<ProfileSegment> unCutSegments = new List<ProfileSegment>();
            if (BottomLeftProfileSegmentGroup != null)
            {
                try
                {

                    // A segment contributes only when it holds an UnCutSegment and
                    // PlaceUncutSegment is true. The uncut segment itself is added, not its parent
                    // segment.
                    BottomLeftProfileSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment == true).ForEach(y =>
                      {
                          unCutSegments.Add(y.UnCutSegment);
                      });
                }
                catch
                {
                }

            }
            if (BottomRightProfileSegmentGroup != null)
            {
                try
                {

                    BottomRightProfileSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment == true).ForEach(y =>
                    {
                        unCutSegments.Add(y.UnCutSegment);
                    });
                }
                catch
                {
                }
            }

            return unCutSegments;
        }

        /// <summary>
        /// Same selection rule as GetBottomPlateUnCutSegments, applied to the pad's left and then
        /// right groups, each in its own try.
        /// </summary>
        public List<ProfileSegment> GetBottomPadUnCutSegments()
        {
            List<ProfileSegment> unCutSegments = new List<ProfileSegment>();
            try
            {

                if (BottomPad != null)
                {
                    if (BottomPad.LeftSegmentGroup != null)
                    {
                        try
                        {
                            BottomPad.LeftSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment == true).ForEach(y =>
                            {
                                unCutSegments.Add(y.UnCutSegment);
                            });
                        }
                        catch
                        {
                        }
                    }

                    if (BottomPad.RightSegmentGroup != null)
                    {
                        try
                        {
                            BottomPad.RightSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment == true).ForEach(y =>
                            {
                                unCutSegments.Add(y.UnCutSegment);
                            });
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

            return unCutSegments;
        }
        /// <summary>
        /// Top ridge beams come first, then bottom ridge beams, both filtered by the same
        /// ridgeType.
        /// </summary>
        public List<FamilyInstance> GetAllRidgeBeams(Document doc, TotalFrame frame, RidgeType ridgeType = RidgeType.Any)
        {
            var ridges = GetTopRidgeBeams(doc, frame, ridgeType);
            ridges.AddRange(GetBottomRidgeBeams(doc, frame, ridgeType));

            return ridges;
        }
        /// <summary>
        /// Reads frame.BottomProfileNodes rather than this instance's nodes. A node counts only
        /// when its ridge has a ProfileCurve and RidgeType.AllowRidge accepts the requested type,
        /// which defaults to RidgeType.Any.
        /// </summary>
        public List<FamilyInstance> GetBottomRidgeBeams(Document doc, TotalFrame frame, RidgeType ridgeType = RidgeType.Any)
        {
            var ridges = new List<FamilyInstance>();

            try
            {
                if (frame.BottomProfileNodes != null)
                {
                    foreach (BottomProfileNode bottomProfileNode in frame.BottomProfileNodes)
                    {
                        // The null-conditional chain skips null nodes, nodes without a ridge and
                        // ridges without a curve, so none of them reach the AllowRidge call.
                        if (bottomProfileNode?.Ridge?.ProfileCurve != null
                            && bottomProfileNode.Ridge.RidgeType.AllowRidge(ridgeType))
                        {
                            ridges.AddRange(bottomProfileNode.Ridge.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch
            {
            }
            return ridges;
        }
        /// <summary>
        /// Mirrors GetBottomRidgeBeams but iterates frame.TopProfileNodes with the same curve and
        /// ridge-type filter.
        /// </summary>
        public List<FamilyInstance> GetTopRidgeBeams(Document doc, TotalFrame frame, RidgeType ridgeType = RidgeType.Any)
        {
            var ridges = new List<FamilyInstance>();

            try
            {
                if (frame.TopProfileNodes != null)
                {
                    foreach (TopProfileNode bottomProfileNode in frame.TopProfileNodes)
                    {
                        if (bottomProfileNode?.Ridge?.ProfileCurve != null
                            && bottomProfileNode.Ridge.RidgeType.AllowRidge(ridgeType))
                        {
                            ridges.AddRange(bottomProfileNode.Ridge.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch
            {
            }

            return ridges;
        }

        /// <summary>
        /// Builds the set of vertical beams for cutting: vertical beams, then side-segment beams
        /// when needed, then T-join beams, then additional vertical beams including blocks.
        /// </summary>
        public List<FamilyInstance> GetAllVerticalBeamsForCutting(Document doc, TotalFrame totalWallFrame)
        {
            var insts = new List<FamilyInstance>();
            try
            {
                insts.AddRange(GetVerticalBeams(doc, totalWallFrame));

                // Side-segment beams are left out only when both mitre settings are true. Example:
                // MitterSideStudPlates true and MitterTopBottomPlates false makes isMitter false,
                // so side beams are added.
                var isMitter = totalWallFrame.CommonWallFrameInfo.ToolsSettings.MitterSideStudPlates.Value
                && totalWallFrame.CommonWallFrameInfo.ToolsSettings.MitterTopBottomPlates.Value;
                if (!isMitter)
                {
                    insts.AddRange(totalWallFrame.GetAllSideSegmentsBeams(doc));
                }

                if (totalWallFrame.TJoinsManger != null)
                {
                    insts.AddRange(totalWallFrame.TJoinsManger.GetAllBeams(doc));
                }

                // The default includeVerticalBlocks = true applies, so additional vertical block
                // beams are part of the cutting set.
                insts.AddRange(GetAdditionalVerticalBeams(doc, totalWallFrame));
            }
            catch
            {
            }

            return insts;
        }


        /// <summary>
        /// Works on this frame: additional vertical beams (with blocks), then vertical support
        /// beams, then horizontal beams. The first throw ends the sequence.
        /// </summary>
        public List<FamilyInstance> GetAllAditionalElementsVerticalAndHorizontal(Document doc)
        {
            var insts = new List<FamilyInstance>();
            try
            {
                insts.AddRange(GetAdditionalVerticalBeams(doc, this));
                insts.AddRange(GetAdditionalVerticalSupportBeams(doc, this));
                insts.AddRange(GetAdditionalHorizontalBeams(doc, this));
            }
            catch
            {

            }

            return insts;
        }

        /// <summary>
        /// Only vertical create-data entries whose CreatedSegment has a ProfileCurve contribute
        /// beams.
        /// </summary>
        public IEnumerable<FamilyInstance> GetAdditionalVerticalBeams(Document doc, TotalFrame frame, bool includeVerticalBlocks = true)
        {
            var insts = new List<FamilyInstance>();
            try
            {
                if (frame.AdditionalElementsManager?.Vertical != null)
                {
                    foreach (var data in frame.AdditionalElementsManager.Vertical)
                    {
                        if (data.CreatedSegment?.ProfileCurve != null)
                        {
                            insts.AddRange(data.CreatedSegment.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch
            {

            }

            if (includeVerticalBlocks)
            {
                // The block query runs now, because method arguments are evaluated before Concat
                // is called. The concatenation itself is enumerated only when the caller iterates
                // it.
                return insts.Concat(GetAdditionalVerticalBlockBeams(doc, frame));
            }

            return insts;
        }

        /// <summary>
        /// Returns the additional vertical blocks manager's beams for the given frame.
        /// </summary>
        public IEnumerable<FamilyInstance> GetAdditionalVerticalBlockBeams(Document doc, TotalFrame frame)
        {
            var insts = new List<FamilyInstance>();
            try
            {
                // When AdditionalElementsManager is null, or GetAllBeams returns null, the ??
                // gives an empty list. If an exception is thrown, the empty list created above is
                // kept.
                insts = frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager.GetAllBeams(doc) ?? new List<FamilyInstance>();
            }
            catch
            {

            }

            return insts;
        }

        /// <summary>
        /// Builds one AdditionlStudGroup per distinct GroupUid among the additional vertical
        /// entries. Each group is paired with its start entry.
        /// </summary>
        public List<AdditionlStudGroup> GetAditionalStudGroups()
        {
            var groups = new List<AdditionlStudGroup>();

            try
            {
                if (AdditionalElementsManager?.Vertical != null)
                {
                    // GroupBy keeps the order of first appearance, so groups are returned in the
                    // order their first member occurs in Vertical.
                    var studGroups = AdditionalElementsManager.Vertical.GroupBy(x => x.GroupUid);

                    foreach (var g in studGroups)
                    {
                        AdditionalVerticalCreateData startSeg = null;
                        try
                        {
                            // The start entry is the one with the smallest NumberInGroup; if
                            // several share it, the first is used. Example: numbers 3, 1, 2 select
                            // the entry numbered 1.
                            var minNumber = g.Min(x => x.NumberInGroup);
                            startSeg = g.FirstOrDefault(x => x.NumberInGroup == minNumber);
                        }
                        catch
                        {
                        }

                        // The group is added even when finding the start failed, in which case
                        // startSeg stays null.
                        groups.Add(new AdditionlStudGroup(startSeg, g));
                    }
                }
            }
            catch
            {

            }

            return groups;
        }
    }
}
