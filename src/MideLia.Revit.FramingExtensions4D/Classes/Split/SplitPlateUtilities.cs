/*
 * Assigns split definitions to wall profile plate segments and turns them into split framing beam
 * pieces. The top and bottom entry points keep only the T-join and top/bottom plate splits whose
 * SplitTop or SplitBottom setting is true, and give each segment its own split list. They then run
 * Calculate on each segment. Calculate asks GetNeededSplits for per-plate pieces, which
 * SplitSegment cuts at split plane intersections, and reconciles them into each framing beam's
 * SplittedBeams, removing surplus pieces from the document. GetBoxesFomSplits and GetGapBox
 * separately build oriented boxes around split gaps. Many steps swallow exceptions, so a failure
 * yields partial or empty results rather than an error.
 */
using MideLia.CollectionExtensions;
using MideLia.Revit.Extentions;
using MideLia.Revit.Extentions.Calculate;
using Intersections = MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.Managers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.Split
{
    public static class SplitPlateUtilities
    {
        /// <summary>
        /// Top profile entry point: filters splits by SplitTop for the left and right groups, then
        /// computes pieces for each group with the shared plate count and row offsets. If
        /// neededTJoinSplits is null, FindAll throws and the outer catch silently ends the whole
        /// call, so no segment of either group gets pieces.
        /// </summary>
        public static void CalculateSplits(Autodesk.Revit.DB.Document doc, LeftProfileSegmentGroup<TopProfileSegment> neededtopLeftSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> neededtopRightSegmentGroup, List<SegmentSplitInfo> neededTJoinSplits, List<SegmentSplitInfo> neededTopBottomPlateSplits, int plateCountOffset, int plateRowOffset, CustomConnectionBase customConnection)
        {
            try
            {
                if (neededtopLeftSegmentGroup?.Segments != null)
                {
                    // Each segment gets a fresh SegmentSplits, so splits from an earlier run never
                    // carry over.
                    neededtopLeftSegmentGroup.Segments.ForEach(x => { x.Splits = new SegmentSplits(); });
                    // FindAll runs once per segment and returns a new list each time, so the
                    // AddRange below extends each segment's own list and not a list shared between
                    // segments.
                    neededtopLeftSegmentGroup.Segments.ForEach(y => y.Splits.Splits = neededTJoinSplits.FindAll(x => x?.Settings != null && x.Settings.ContainsKey(SettingsConstants.SplitTop) && (bool)x.Settings[SettingsConstants.SplitTop]));

                    // Only the top/bottom plate merge is guarded here, so a failing cast in it
                    // still leaves the T-join splits assigned above.
                    try
                    {
                        if (neededTopBottomPlateSplits != null)
                        {
                            neededtopLeftSegmentGroup.Segments.ForEach(y => y.Splits.Splits.AddRange(neededTopBottomPlateSplits.FindAll(x => x?.Settings != null && x.Settings.ContainsKey(SettingsConstants.SplitTop) && (bool)x.Settings[SettingsConstants.SplitTop])));
                        }
                    }
                    catch { }

                }

                // Same steps as for the left group, applied to the right group.
                if (neededtopRightSegmentGroup?.Segments != null)
                {
                    neededtopRightSegmentGroup.Segments.ForEach(x => { x.Splits = new SegmentSplits(); });
                    neededtopRightSegmentGroup.Segments.ForEach(y => y.Splits.Splits = neededTJoinSplits.FindAll(x => x?.Settings != null && x.Settings.ContainsKey(SettingsConstants.SplitTop) && (bool)x.Settings[SettingsConstants.SplitTop]));

                    try
                    {
                        if (neededTopBottomPlateSplits != null)
                        {
                            neededtopRightSegmentGroup.Segments.ForEach(y => y.Splits.Splits.AddRange(neededTopBottomPlateSplits.FindAll(x => x?.Settings != null && x.Settings.ContainsKey(SettingsConstants.SplitTop) && (bool)x.Settings[SettingsConstants.SplitTop])));
                        }
                    }
                    catch { }

                }


                // Pieces are computed only after both groups have their split lists, so every
                // segment sees the full filtered set.
                if (neededtopLeftSegmentGroup?.Segments != null)
                {
                    CalculateSplits(doc, neededtopLeftSegmentGroup.Segments, plateCountOffset, plateRowOffset, customConnection);
                }

                if (neededtopRightSegmentGroup?.Segments != null)
                {
                    CalculateSplits(doc, neededtopRightSegmentGroup.Segments, plateCountOffset, plateRowOffset, customConnection);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Bottom profile entry point: same flow as the top overload but filtered by SplitBottom,
        /// with an extra pass for uncut segments before the normal segments. A null
        /// bottomProfileModel throws on the first line and the catch ends the call with nothing
        /// computed.
        /// </summary>
        public static void CalculateSplits(Autodesk.Revit.DB.Document doc, BottomProfileModel bottomProfileModel, List<SegmentSplitInfo> neededTJoinSplits, List<SegmentSplitInfo> neededTopBottomPlateSplits, int plateCountOffset, int plateRowOffset, CustomConnectionBase customConnection)
        {
            try
            {
                var leftSegmentGroup = bottomProfileModel.LeftSegmentGroup;
                var rightSegmentGroup = bottomProfileModel.RightSegmentGroup;

                if (leftSegmentGroup?.Segments != null)
                {
                    leftSegmentGroup.Segments.ForEach(x => { x.Splits = new SegmentSplits(); });
                    leftSegmentGroup.Segments.ForEach(y => { y.Splits.Splits = neededTJoinSplits.FindAll(x => x?.Settings != null && x.Settings.ContainsKey(SettingsConstants.SplitBottom) && (bool)x.Settings[SettingsConstants.SplitBottom]); });

                    try
                    {
                        if (neededTopBottomPlateSplits != null)
                        {
                            leftSegmentGroup.Segments.ForEach(y => y.Splits.Splits.AddRange(neededTopBottomPlateSplits.FindAll(x => x?.Settings != null && x.Settings.ContainsKey(SettingsConstants.SplitBottom) && (bool)x.Settings[SettingsConstants.SplitBottom])));
                        }
                    }
                    catch { }

                    // Only segments that have an uncut counterpart and are flagged to place it get
                    // the extra pass.
                    var unfiltredUncutElements = leftSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment);

                    if (unfiltredUncutElements.Any())
                    {
                        foreach (var item in unfiltredUncutElements)
                        {
                            // The uncut segment receives the same SegmentSplits instance by
                            // reference, so both segments work from one split list.
                            item.UnCutSegment.Splits = item.Splits;

                            // The uncut segment is computed with both offsets at zero, so its
                            // plate numbers are matched to its framing beams from index 0.
                            Calculate(doc, item.UnCutSegment, 0, 0, customConnection);
                        }
                    }
                }

                if (rightSegmentGroup?.Segments != null)
                {
                    rightSegmentGroup.Segments.ForEach(x => { x.Splits = new SegmentSplits(); });
                    rightSegmentGroup.Segments.ForEach(y => { y.Splits.Splits = neededTJoinSplits.FindAll(x => x?.Settings != null && x.Settings.ContainsKey(SettingsConstants.SplitBottom) && (bool)x.Settings[SettingsConstants.SplitBottom]); });

                    try
                    {
                        if (neededTopBottomPlateSplits != null)
                        {
                            rightSegmentGroup.Segments.ForEach(y => y.Splits.Splits.AddRange(neededTopBottomPlateSplits.FindAll(x => x?.Settings != null && x.Settings.ContainsKey(SettingsConstants.SplitBottom) && (bool)x.Settings[SettingsConstants.SplitBottom])));
                        }
                    }
                    catch { }

                    var unfiltredUncutElements = rightSegmentGroup.Segments.FindAll(x => x.UnCutSegment != null && x.PlaceUncutSegment);

                    if (unfiltredUncutElements.Any())
                    {
                        foreach (var item in unfiltredUncutElements)
                        {
                            item.UnCutSegment.Splits = item.Splits;
                            Calculate(doc, item.UnCutSegment, 0, 0, customConnection);
                        }
                    }
                }


                // These normal segment passes run after the uncut ones and use the caller's
                // offsets.
                if (leftSegmentGroup?.Segments != null)
                {
                    CalculateSplits(doc, leftSegmentGroup.Segments, plateCountOffset, plateRowOffset, customConnection);
                }

                if (rightSegmentGroup?.Segments != null)
                {
                    CalculateSplits(doc, rightSegmentGroup.Segments, plateCountOffset, plateRowOffset, customConnection);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Runs Calculate on each top segment in order. plateCountOffset is passed by value, so a
        /// reset to zero inside GetNeededSplits affects only that segment. Each later segment
        /// starts again with the caller's offset. An exception in one segment skips all the
        /// segments after it.
        /// </summary>
        public static void CalculateSplits(Autodesk.Revit.DB.Document doc, List<TopProfileSegment> segments, int plateCountOffset, int plateRowOffset, CustomConnectionBase customConnection)
        {
            try
            {
                if (segments != null)
                {
                    foreach (var seg in segments)
                    {
                        Calculate(doc, seg, plateCountOffset, plateRowOffset, customConnection);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Bottom profile counterpart of the top segment loop, with the same by-value offset and
        /// the same stop on the first exception.
        /// </summary>
        private static void CalculateSplits(Autodesk.Revit.DB.Document doc, List<BottomProfileSegment> segments, int plateCountOffset, int plateRowOffset, CustomConnectionBase customConnection)
        {
            try
            {
                if (segments != null)
                {
                    foreach (var seg in segments)
                    {
                        Calculate(doc, seg, plateCountOffset, plateRowOffset, customConnection);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Reconciles one segment's framing beams with the pieces from GetNeededSplits. Framing
        /// beam i matches the group whose plate number equals i + plateCountOffset. A matched beam
        /// keeps its existing piece objects, updated in place, and an unmatched beam loses all its
        /// pieces. This method has no catch of its own, so errors reach the caller's catch.
        /// </summary>
        private static void Calculate(Autodesk.Revit.DB.Document doc, ProfileSegment seg, int plateCountOffset, int plateRowOffset, CustomConnectionBase customConnection)
        {
            if (seg != null)
            {
                // Existing pieces force a pass even without split data, so stale pieces get
                // removed.
                bool hasAlreadyCalculatedSplits = seg.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null && seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Any(x => x.SplittedBeams != null && x.SplittedBeams.Count > 0);
                // When Splits is null but pieces exist, GetNeededSplits returns an empty list, so
                // every beam falls to DeleteSplits below.
                if (seg.Splits != null || hasAlreadyCalculatedSplits)
                {
                    // plateCountOffset is passed by ref and may come back as 0 when
                    // GetNeededSplits builds one group per beam. That keeps takeIndex aligned with
                    // those groups.
                    var splits = GetNeededSplits(doc, seg, ref plateCountOffset, plateRowOffset, customConnection);
                    for (int i = 0; i < seg.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                    {
                        // Example: with an offset of 3, beam index 1 looks for plate group 4.
                        var takeIndex = i + plateCountOffset;
                        if (splits.Any(x => x.Item1 == takeIndex))
                        {
                            var framingBeam = seg.ProfileCurve.FramingBeamsMngr.FramingBeams[i];
                            var splitSegments = splits.Find(x => x.Item1 == takeIndex);
                            var neededNumOfSplitSegments = splitSegments.Item2.Count;

                            if (framingBeam.SplittedBeams == null)
                            {
                                framingBeam.SplittedBeams = new List<FramingBeam>();
                            }

                            // Surplus pieces are removed from the document before they are dropped
                            // from the list. Example: 5 existing and 3 needed removes indices 3
                            // and 4, then RemoveRange(3, 2).
                            if (framingBeam.SplittedBeams.Count > neededNumOfSplitSegments)
                            {
                                for (int j = neededNumOfSplitSegments; j < framingBeam.SplittedBeams.Count; j++)
                                {
                                    framingBeam.SplittedBeams[j].RemoveAll(doc);
                                }

                                framingBeam.SplittedBeams.RemoveRange(neededNumOfSplitSegments, framingBeam.SplittedBeams.Count - neededNumOfSplitSegments);
                            }
                            else if (framingBeam.SplittedBeams.Count < neededNumOfSplitSegments)
                            {
                                // A shortfall is padded with empty FramingBeam objects, which the
                                // loop below fills.
                                for (int j = framingBeam.SplittedBeams.Count; j < neededNumOfSplitSegments; j++)
                                {
                                    framingBeam.SplittedBeams.Add(new FramingBeam());
                                }
                            }

                            // After trimming or padding, the list length equals the needed count,
                            // so index j is valid for both lists.
                            for (int j = 0; j < neededNumOfSplitSegments; j++)
                            {
                                framingBeam.SplittedBeams[j].UpdateFrom(splitSegments.Item2[j]);
                            }
                        }
                        else
                        {
                            // A beam with no matching plate group keeps no pieces.
                            DeleteSplits(doc, seg.ProfileCurve.FramingBeamsMngr.FramingBeams[i]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes every piece of a beam from the document and clears its piece list. A null beam
        /// or null list does nothing, and errors are swallowed.
        /// </summary>
        public static void DeleteSplits(Autodesk.Revit.DB.Document doc, FramingBeam framingBeam)
        {
            try
            {
                if (framingBeam?.SplittedBeams != null)
                {
                    framingBeam.SplittedBeams.ForEach(x => x.RemoveAll(doc));

                    // Setting the list to null rather than emptying it makes Calculate's
                    // existing-pieces check false for this beam afterwards.
                    framingBeam.SplittedBeams = null;
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Gets the needed splits with the associated plate.
        /// </summary>
        /// <param name="doc">The Revit Document.</param>
        /// <param name="segment">The <see cref="ProfileSegment"/>.</param>
        /// <returns>A <see cref="List{T}"/> of <see cref="Tuple{T1, T2}"/> where T1 is the plate number and T2 is a list of segments.</returns>
        public static List<Tuple<int, List<FramingBeam>>> GetNeededSplits(Autodesk.Revit.DB.Document doc, ProfileSegment segment, ref int plateCountOffset, int plateRowOffset, CustomConnectionBase customConnection)
        {
            // Works in four stages. Splits are grouped by plate number, and the -99 group's splits
            // are spread to the other plates. Row-numbered splits are attached through the custom
            // connection's row binding. Finally each group is cut against the beam at plate number
            // minus plateCountOffset. Any exception before the final stage returns an empty list.
            var retVal = new List<Tuple<int, List<FramingBeam>>>();
            try
            {
                if (segment?.Splits?.Splits != null && segment.Splits.Splits.Count > 0)
                {
                    // Null entries are dropped so the Settings lookups below can be made directly.
                    var filteredSplits = segment.Splits.Splits.FindAll(x => x != null);

                    if (filteredSplits.Any())
                    {
                        // Splits that carry a plate row number are grouped by that row for the
                        // custom connection stage. The row groups are built before RemoveAll
                        // below, so they keep all row-numbered splits.
                        var splitsWithRowNumbers = filteredSplits.Where(x => x.Settings.ContainsKey(SettingsConstants.PlateRowNumber)).GroupBy(x => (int)x.Settings[SettingsConstants.PlateRowNumber]).Select(x => new PlateRowSplitGroup<int, List<SegmentSplitInfo>>(x.Key, x.ToList())).ToList();

                        // With a custom connection, row-numbered splits are applied only through
                        // the row binding. Without one, they stay in filteredSplits and are
                        // grouped by plate number like the rest.
                        if (customConnection != null)
                        {
                            filteredSplits.RemoveAll(x => x.Settings.ContainsKey(SettingsConstants.PlateRowNumber));
                        }

                        // Every split left must carry a PlateNumber setting. A missing key throws,
                        // and the outer catch returns an empty list.
                        var groupedSplits = filteredSplits.GroupBy(x => (int)x.Settings[SettingsConstants.PlateNumber]).Select(x => new PlateSplitGroup<int, List<SegmentSplitInfo>>(x.Key, x.ToList())).ToList();

                        // The -99 group is not a plate of its own: its splits are appended to
                        // every other plate group.
                        var firstPlateSplitsInfo = groupedSplits.Find(x => x.PlateNumer == -99);
                        if (firstPlateSplitsInfo != null)
                        {
                            groupedSplits.RemoveAll(x => x.PlateNumer == -99);
                            foreach (var item in groupedSplits)
                            {
                                item.Splits.AddRange(firstPlateSplitsInfo.Splits);
                            }

                            // If -99 was the only group, one group is created per framing beam,
                            // each with its own copy of the -99 splits. Example: 3 beams give
                            // groups 0, 1 and 2.
                            if (groupedSplits.Count == 0)
                            {
                                for (int i = 0; i < segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count; i++)
                                {
                                    groupedSplits.Add(new PlateSplitGroup<int, List<SegmentSplitInfo>>(i, firstPlateSplitsInfo.Splits.ToList()));
                                }
                                // Resetting the ref offset to 0 keeps those 0-based groups in
                                // range below and matched by Calculate's i + offset.
                                plateCountOffset = 0;
                            }

                        }

                        try
                        {
                            if (splitsWithRowNumbers.Any() && customConnection != null)
                            {
                                // Maps each row number of the custom connection to entries that
                                // carry a plate number for this segment's framing beams.
                                var connBinder = CustomJoinToBeamsBinder.BindRowNumbersToFramingBeams(segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams, customConnection, doc);

                                // The ref parameter cannot be captured in a lambda, so it is
                                // copied into a local. The binder's plate numbers are then shifted
                                // into the same numbering as groupedSplits.
                                var offsetPlateNumber = plateCountOffset;
                                connBinder.Values.ForEachExt(kvp => { kvp.ForEach(x => x.PlateNumber += offsetPlateNumber); });

                                foreach (var rowWithFramingBeams in connBinder)
                                {
                                    // The row key is relative, so plateRowOffset turns it into the
                                    // absolute row stored in the split settings. Example: row key
                                    // 1 with a row offset of 2 matches PlateRowNumber 3.
                                    var n = splitsWithRowNumbers.Find(x => x.PlateRowNumer == plateRowOffset + rowWithFramingBeams.Key);

                                    if (n != null)
                                    {
                                        foreach (var plateNumberAndFramingBeam in rowWithFramingBeams.Value)
                                        {
                                            // Row splits are merged into an existing plate group
                                            // if there is one; otherwise a new group is created
                                            // for that plate.
                                            var neededPlateInSplits = groupedSplits.FirstOrDefault(x => x.PlateNumer == plateNumberAndFramingBeam.PlateNumber);
                                            if (neededPlateInSplits != null)
                                            {
                                                neededPlateInSplits.Splits.AddRange(n.Splits);
                                            }
                                            else
                                            {
                                                groupedSplits.Add(new PlateSplitGroup<int, List<SegmentSplitInfo>>(plateNumberAndFramingBeam.PlateNumber, n.Splits));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch { }

                        try
                        {
                            foreach (var item in groupedSplits)
                            {
                                // Converts the absolute plate number back to a beam index.
                                // Example: with an offset of 2, group 3 uses beam 1. Groups that
                                // fall outside the segment's beams are skipped.
                                var plateNumber = item.PlateNumer - plateCountOffset;
                                if (plateNumber >= 0 && plateNumber < segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count)
                                {
                                    var segmentPlate = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[plateNumber];
                                    var segments = SplitSegment(doc, segment, item.Splits, segmentPlate);
                                    // The tuple keeps the unshifted plate number, which Calculate
                                    // matches against i + plateCountOffset.
                                    retVal.Add(new Tuple<int, List<FramingBeam>>(item.PlateNumer, segments));
                                }
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Cuts the segment's profile line at each split plane into consecutive pieces, copying the
        /// template beam's symbol and section sizes. It records at each piece's ends the kind of
        /// split that bounds it. An empty list comes back when no split plane meets the line.
        /// </summary>
        private static List<FramingBeam> SplitSegment(Autodesk.Revit.DB.Document doc, ProfileSegment segment, List<SegmentSplitInfo> splitData, FramingBeam segmentPlate)
        {
            var retVal = new List<FramingBeam>();
            try
            {
                if (segment != null && splitData != null)
                {
                    var line = segment.ProfileCurve.GetLine();

                    //the split location data points
                    var splitPoints = new List<Tuple<Autodesk.Revit.DB.XYZ, SegmentSplitInfo>>();
                    foreach (var item in splitData)
                    {
                        if (item.SplitPlane != null)
                        {
                            // A null result means this plane gives no point on the line, and the
                            // split is ignored.
                            var splitLocation = item.SplitPlane.LinePlaneIntersectionRealNotProjection(line);

                            if (splitLocation != null)
                            {
                                splitPoints.Add(new Tuple<Autodesk.Revit.DB.XYZ, SegmentSplitInfo>(splitLocation, item));
                            }
                        }
                    }


                    if (splitPoints.Count > 0)
                    {
                        // The points are ordered along the line direction, so pieces are produced
                        // from the line start to the line end.
                        splitPoints = splitPoints.OrderBy(x => x, new TupleXYZComparer(line.Direction, doc)).ToList();
                        var start = MideLia.Geometry.CurveUtils.GetEndPoint(line, 0/*CurveEnd.Start*/);

                        // isFirstSplit stays true until a piece is actually produced, so leading
                        // splits that produce no piece do not count as the first one.
                        bool isFirstSplit = true;
                        SegmentSplitInfo previousSplit = null;
                        StudsSplitsPlateInfo previousPlateSplitModel = null;

                        foreach (var item in splitPoints)
                        {
                            Autodesk.Revit.DB.Line newLine = null;

                            // A zero offset cuts exactly at the point, and the next piece starts
                            // there.
                            if (item.Item2.SplitOffset == 0)
                            {
                                newLine = MideLia.Geometry.LineUtils.NewLineBound(start, item.Item1);
                                // If no line can be built here, the split is still kept as
                                // previousSplit but start does not move, so the next piece absorbs
                                // this span.
                                if (newLine == null)
                                {
                                    previousSplit = item.Item2;
                                    continue;
                                }

                                start = item.Item1;
                            }
                            else
                            {
                                // A nonzero offset leaves a gap centred on the point. Example: a
                                // split at 4 along a line from 0 to 10 with offset 1 ends this
                                // piece at 3.5 and starts the next at 4.5.
                                var offsetValue = item.Item2.SplitOffset / 2;
                                var newEnd = item.Item1 + line.Direction.Negate() * offsetValue;

                                newLine = MideLia.Geometry.LineUtils.NewLineBound(start, newEnd);
                                if (newLine == null)
                                {
                                    previousSplit = item.Item2;
                                    continue;
                                }

                                start = item.Item1 + line.Direction * offsetValue;
                            }


                            // These models describe the split at the piece's start. The plate
                            // model can come from the current split or, in the third branch, from
                            // a preceding plate split. Its auto-split data is always read from
                            // previousSplit.
                            StudsSplitsPlateInfo plateSplitModel = null;
                            TJoinGapSplitInfo gapInLayerSplitModel = null;
                            if (item.Item2.SplitReason == SplitReasons.TopBottomPlateSplit)
                            {
                                plateSplitModel = new StudsSplitsPlateInfo() { SplitReason = SplitReasons.TopBottomPlateSplit, SplitsAtStart = true };

                                if (previousSplit != null && previousSplit.HasSetting(SettingsConstants.SplitFromAutoSplitPlateSettings))
                                {
                                    plateSplitModel.AutoPlateSplitData = previousSplit.GetSerializedSetting<AutoSplitPlateData>(SettingsConstants.SplitFromAutoSplitPlateSettings);
                                }
                            }
                            else if (item.Item2.SplitReason == SplitReasons.GapInLayer)
                            {
                                gapInLayerSplitModel = new TJoinGapSplitInfo() { SplitReason = SplitReasons.GapInLayer, SplitsAtStart = true };
                                if (item.Item2.HasSetting(SettingsConstants.SettingsFromTJoinInstance))
                                {
                                    gapInLayerSplitModel.FrameEndSplitData = item.Item2.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SettingsFromTJoinInstance);
                                }
                            }
                            else if (previousSplit?.SplitReason == SplitReasons.TopBottomPlateSplit)
                            {
                                plateSplitModel = new StudsSplitsPlateInfo() { SplitReason = SplitReasons.TopBottomPlateSplit, SplitsAtStart = true };

                                if (previousSplit != null && previousSplit.HasSetting(SettingsConstants.SplitFromAutoSplitPlateSettings))
                                {
                                    plateSplitModel.AutoPlateSplitData = previousSplit.GetSerializedSetting<AutoSplitPlateData>(SettingsConstants.SplitFromAutoSplitPlateSettings);
                                }
                            }

                            // Each piece copies the template plate's symbol and section sizes, and
                            // its location is the new bounded line.
                            var fi = new FramingBeam();
                            fi.SymbolUID = segmentPlate.SymbolUID;
                            fi.B = segmentPlate.B;
                            fi.H = segmentPlate.H;
                            fi.LocationCurve = new SerializableCurve(newLine);

                            // The end information comes from the split that ends this piece.
                            // Wall-end frame data is added only when the first produced piece ends
                            // at a split marked as coming from the left wall end.
                            if (item.Item2.SplitReason == SplitReasons.TopBottomPlateSplit)
                            {
                                StudsSplitsPlateInfo sipi = new StudsSplitsPlateInfo() { SplitReason = SplitReasons.TopBottomPlateSplit, SplitsAtStart = false };

                                if (isFirstSplit && item.Item2.HasSetting(SettingsConstants.SplitIsFromLeftWallEnd) && item.Item2.GetSettingBool(SettingsConstants.SplitIsFromLeftWallEnd))
                                {
                                    sipi.FrameEndSplitData = item.Item2.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SplitFromFrameEndSettings);
                                }

                                if (item.Item2.HasSetting(SettingsConstants.SplitFromAutoSplitPlateSettings))
                                {
                                    sipi.AutoPlateSplitData = item.Item2.GetSerializedSetting<AutoSplitPlateData>(SettingsConstants.SplitFromAutoSplitPlateSettings);
                                }

                                fi.SetEndSplitInfo(sipi);
                            }
                            else if (item.Item2.SplitReason == SplitReasons.GapInLayer)
                            {
                                TJoinGapSplitInfo grapInLayerSplitInfo = new TJoinGapSplitInfo() { SplitReason = SplitReasons.GapInLayer, SplitsAtStart = false };
                                if (item.Item2.HasSetting(SettingsConstants.SettingsFromTJoinInstance))
                                {
                                    grapInLayerSplitInfo.FrameEndSplitData = item.Item2.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SettingsFromTJoinInstance);
                                }
                                fi.SetEndGapInLayerSplitInfo(grapInLayerSplitInfo);
                            }
                            else
                            {
                                fi.SetTJoinSimpleEndSplitInfo();
                            }


                            // Start information is set only after the first piece, because the
                            // first piece starts at the line's own start point. A preceding gap
                            // split takes priority over a plate model for the start.
                            if (plateSplitModel != null && !isFirstSplit)
                            {
                                if (!(previousPlateSplitModel is TJoinGapSplitInfo))
                                {
                                    fi.SetStartSplitInfo(plateSplitModel);
                                }
                                else if (previousPlateSplitModel is TJoinGapSplitInfo)
                                {
                                    fi.SetStarGapInLayertSplitInfo(previousPlateSplitModel as TJoinGapSplitInfo);
                                }
                            }

                            // For a gap split, the start follows the previous piece's end model,
                            // whether that was a gap or a plate split.
                            if (gapInLayerSplitModel != null && !isFirstSplit)
                            {
                                if (previousPlateSplitModel is TJoinGapSplitInfo)
                                {
                                    fi.SetStarGapInLayertSplitInfo(previousPlateSplitModel as TJoinGapSplitInfo);
                                }
                                else if (previousPlateSplitModel != null)
                                {
                                    fi.SetStartSplitInfo(previousPlateSplitModel);
                                }
                            }


                            // When the previous split was neither a plate nor a gap split, the
                            // start gets the simple T-join information. This can follow one of the
                            // setters above when a plate model was built from the current split.
                            if (previousPlateSplitModel == null && !isFirstSplit)
                            {
                                fi.SetTJoinSimpleStartSplitInfo();
                            }

                            retVal.Add(fi);

                            isFirstSplit = false;
                            previousSplit = item.Item2;

                            // previousPlateSplitModel is kept only for plate and gap splits. Any
                            // other reason clears it, even if the third branch above built a
                            // model.
                            if (item.Item2.SplitReason == SplitReasons.TopBottomPlateSplit)
                            {
                                previousPlateSplitModel = plateSplitModel;
                            }
                            else if (item.Item2.SplitReason == SplitReasons.GapInLayer)
                            {
                                previousPlateSplitModel = gapInLayerSplitModel;
                            }
                            else
                            {
                                previousPlateSplitModel = null;
                            }
                        }

                        // The last piece runs from the last start to the line end.
                        var lineEnd = MideLia.Geometry.CurveUtils.GetEndPoint(line, 1/*CurveEnd.End*/);
                        var newLine2 = MideLia.Geometry.LineUtils.NewLineBound(start, lineEnd);

                        // It is skipped when it equals the whole line within 0.0001, which happens
                        // when no split moved start, so an unchanged beam yields no pieces.
                        if (newLine2 != null && !MideLia.Geometry.CurveUtils.IsCurvesEqual(line, newLine2, 0.0001))
                        {
                            var fi = new FramingBeam();
                            fi.SymbolUID = segmentPlate.SymbolUID;
                            fi.B = segmentPlate.B;
                            fi.H = segmentPlate.H;
                            fi.LocationCurve = new SerializableCurve(newLine2);

                            // Start information uses the last sorted split point, even if that
                            // split produced no piece.
                            if (splitPoints.Last().Item2.SplitReason == SplitReasons.TopBottomPlateSplit)
                            {
                                StudsSplitsPlateInfo sipi = new StudsSplitsPlateInfo() { SplitReason = SplitReasons.TopBottomPlateSplit, SplitsAtStart = true };

                                // Unlike the first piece, frame end data applies here when the
                                // wall-end flag is present and false.
                                if (splitPoints.Last().Item2.HasSetting(SettingsConstants.SplitIsFromLeftWallEnd) && !splitPoints.Last().Item2.GetSettingBool(SettingsConstants.SplitIsFromLeftWallEnd))
                                {
                                    sipi.FrameEndSplitData = splitPoints.Last().Item2.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SplitFromFrameEndSettings);
                                }

                                if (splitPoints.Last().Item2.HasSetting(SettingsConstants.SplitFromAutoSplitPlateSettings))
                                {
                                    sipi.AutoPlateSplitData = splitPoints.Last().Item2.GetSerializedSetting<AutoSplitPlateData>(SettingsConstants.SplitFromAutoSplitPlateSettings);
                                }
                                fi.SetStartSplitInfo(sipi);
                            }
                            else if (splitPoints.Last().Item2.SplitReason == SplitReasons.GapInLayer)
                            {
                                TJoinGapSplitInfo grapInLayerSplitInfo = new TJoinGapSplitInfo() { SplitReason = SplitReasons.GapInLayer, SplitsAtStart = true };
                                if (splitPoints.Last().Item2.HasSetting(SettingsConstants.SettingsFromTJoinInstance))
                                {
                                    grapInLayerSplitInfo.FrameEndSplitData = splitPoints.Last().Item2.GetSerializedSetting<FrameJoinSplitData>(SettingsConstants.SettingsFromTJoinInstance);
                                }

                                fi.SetStarGapInLayertSplitInfo(grapInLayerSplitInfo);
                            }
                            else
                            {
                                fi.SetTJoinSimpleStartSplitInfo();
                            }

                            retVal.Add(fi);
                        }
                    }
                }
            }
            catch { }
            return retVal;
        }


        /// <summary>
        /// Builds one gap box per split with the shared orientation vectors. An exception, such as
        /// a null list or a split without a plane, stops the loop and returns the boxes built so
        /// far.
        /// </summary>
        public static List<Intersections.OrientedXYZBox> GetBoxesFomSplits(List<SegmentSplitInfo> layerSplits, Autodesk.Revit.DB.XYZ normalOfBox, Autodesk.Revit.DB.XYZ widthVecOfBox)
        {
            var retVal = new List<Intersections.OrientedXYZBox>();
            try
            {
                foreach (var split in layerSplits)
                {
                    Intersections.OrientedXYZBox gapBox = GetGapBox(normalOfBox, widthVecOfBox, split);

                    retVal.Add(gapBox);
                }
            }
            catch { }
            return retVal;
        }

        /// <summary>
        /// Builds an oriented box centred on the split plane origin: SplitOffset wide along
        /// widthVecOfBox and twice boxLength along both the normal and their cross product. The
        /// distances scale with the lengths of the vectors passed in. This method has no catch, so
        /// a null SplitPlane throws to the caller.
        /// </summary>
        public static Intersections.OrientedXYZBox GetGapBox(Autodesk.Revit.DB.XYZ normalOfBox, Autodesk.Revit.DB.XYZ widthVecOfBox, SegmentSplitInfo split)
        {
            //Get some point on x direction
            var boxLength = 100;
            var origin = split.SplitPlane.FramePlane.Origin;
            // The two start points sit half the split offset on either side of the origin along
            // the width vector. Example: an offset of 0.5 places them at -0.25 and +0.25.
            var startPoint0 = origin + widthVecOfBox.Negate() * split.SplitOffset / 2;
            var startPoint1 = origin + widthVecOfBox * split.SplitOffset / 2;


            // The points are pushed to opposite sides along the normal, so they form a diagonal
            // across the box in the width-normal plane.
            startPoint0 += normalOfBox * boxLength;
            startPoint1 += normalOfBox.Negate() * boxLength;

            // zDir is perpendicular to both input vectors, and both points move to -boxLength
            // along it.
            var zDir = normalOfBox.CrossProduct(widthVecOfBox);
            startPoint0 += zDir.Negate() * boxLength;
            startPoint1 += zDir.Negate() * boxLength;

            // The end points lie 2 * boxLength further along zDir, so the box spans from
            // -boxLength to +boxLength on that axis.
            var endPoint0 = startPoint0 + zDir * boxLength * 2;
            var edPoint0 = startPoint1 + zDir * boxLength * 2;

            // The box is marked as a gap so that code using these boxes can tell gap boxes apart.
            var gapBox = new Intersections.OrientedXYZBox(startPoint0, startPoint1, endPoint0, edPoint0, normalOfBox, widthVecOfBox, false);

            gapBox.IsGap = true;

            return gapBox;
        }
    }
}
