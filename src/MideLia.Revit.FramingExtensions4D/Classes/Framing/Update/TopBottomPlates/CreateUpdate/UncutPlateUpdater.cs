/*
 * Aligns the uncut bottom-plate segments of a needed profile model with a current model. For each
 * needed uncut segment, it collects the current left and right segments whose lines Revit reports
 * as Equal to the uncut line. It then assigns node UIDs, length and pitch, and copies the start
 * and end attributes from the segment nearest each end. After that it matches the current uncut
 * segments against the needed ones by curve. A match takes over the existing profile curve, and
 * the beams of segments with no match are removed. The document, the frame vectors and the
 * uncut-by-opening flag are fixed at construction and used by both steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Geometry;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class UncutPlateUpdater
    {
        private readonly Document _doc;
        private readonly FrameVectorBase _fv;
        /// <summary>
        /// When false, the beams of every existing uncut segment are removed during reconciliation,
        /// whether or not they match.
        /// </summary>
        private readonly bool _isUncutByOpeningPlate;

        public UncutPlateUpdater(Document doc, FrameVectorBase fv, bool isUncutByOpeningPlate)
        {
            _doc = doc;
            _fv = fv;
            _isUncutByOpeningPlate = isUncutByOpeningPlate;
        }

        /// <summary>
        /// Changes the needed model's uncut segments in place. Every step has its own catch, so one
        /// failed lookup leaves only that property unchanged. When the flag is false, node UIDs
        /// come from the needed model's first and last nodes instead of the current nodes.
        /// </summary>
        public void UpdateUnCutNodes(BottomProfileModel needed, BottomProfileModel current, bool updateNeededUncutProfileNodesByCurrent = true)
        {
            try
            {
                var neededBottomPlateUnCutSegments = needed.GetBottomPlateUnCutSegments();
                foreach (var uncutToUpdate in neededBottomPlateUnCutSegments)
                {
                    var uncutLine = uncutToUpdate.ProfileCurve.GetLine();

                    var updaterInfoData = new List<ProfileSegment>();
                    try
                    {
                        // Left-group matches come first, in group order. This matters because
                        // pitch is read from the first entry below.
                        updaterInfoData.AddRange(current.LeftSegmentGroup.Segments.FindAll(x => x.ProfileCurve.GetLine().Intersect(uncutLine) == SetComparisonResult.Equal).ToList());
                    }
                    catch { }

                    try
                    {
                        var intersectedBottomProfileSegments =
                            current.RightSegmentGroup.Segments.FindAll(x => x.ProfileCurve.GetLine().Intersect(uncutLine) == SetComparisonResult.Equal).ToList();

                        // Right-group matches are reversed before they are appended after the left
                        // ones.
                        intersectedBottomProfileSegments.Reverse();
                        updaterInfoData.AddRange(intersectedBottomProfileSegments);
                    }
                    catch { }

                    if (updateNeededUncutProfileNodesByCurrent)
                    {
                        try
                        {
                            // A node is looked up only when the stored UID is blank or is not
                            // among the current nodes. A valid existing UID is kept.
                            var existsLeftNode = !string.IsNullOrWhiteSpace(uncutToUpdate.LeftNodeUID) && current.ProfileNodes.Any(x => x.UID == uncutToUpdate.LeftNodeUID);
                            if (!existsLeftNode)
                            {
                                ProfileModelCalculatorBase.SetUncutLeftProfileNode<ProfileSegment, BottomProfileNode>(
                                    uncutToUpdate,
                                    updaterInfoData,
                                    current.ProfileNodes);
                            }
                        }
                        catch { }

                        try
                        {
                            var existsRightNode = !string.IsNullOrWhiteSpace(uncutToUpdate.RightNodeUID) && current.ProfileNodes.Any(x => x.UID == uncutToUpdate.RightNodeUID);
                            if (!existsRightNode)
                            {
                                ProfileModelCalculatorBase.SetUncutRightProfileNode<ProfileSegment, BottomProfileNode>(
                                    uncutToUpdate,
                                    updaterInfoData,
                                    current.ProfileNodes);
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        try
                        {
                            uncutToUpdate.LeftNodeUID = needed.ProfileNodes.First().UID;
                        }
                        catch { }

                        try
                        {
                            uncutToUpdate.RightNodeUID = needed.ProfileNodes.Last().UID;
                        }
                        catch { }
                    }

                    // Length comes from the uncut line itself, not from the matched segments.
                    uncutToUpdate.Length = uncutLine.ApproximateLength;

                    if (updaterInfoData.Any())
                    {
                        // Pitch is copied from the first matched segment, so a left-group match
                        // wins over a right-group match. With no matches, pitch stays unchanged.
                        uncutToUpdate.Pitch = updaterInfoData[0].Pitch;
                        uncutToUpdate.PitchOnZPlane = updaterInfoData[0].PitchOnZPlane;
                    }

                    try
                    {
                        // The plane passes through the uncut start point with LeftToRight as its
                        // normal. The nearest needed segment is the default source, and the
                        // nearest current match replaces it when there are any matches.
                        var pointOnPlane = PlaneUtils.NewPlane(_fv.LeftToRight, CurveUtils.GetEndPoint(uncutLine, 0));
                        ProfileSegment segment = ProfileSegmentUtils.GetSegmentClosestToPlane<BottomProfileSegment>(pointOnPlane, needed.LeftSegmentGroup.Segments, needed.RightSegmentGroup.Segments);
                        if (updaterInfoData.Any())
                        {
                            segment = ProfileSegmentUtils.GetSegmentClosestToPlane<ProfileSegment>(pointOnPlane, updaterInfoData, new List<ProfileSegment>());
                        }

                        if (segment is not null)
                        {
                            uncutToUpdate.IsEndLeft = segment.IsEndLeft;
                            uncutToUpdate.IsTConnectionStart = segment.IsTConnectionStart;
                            uncutToUpdate.LengthenAnalyticalLines0 = segment.LengthenAnalyticalLines0;
                            uncutToUpdate.VJoinData.SetStart(segment.VJoinData.Start);
                            uncutToUpdate.SlopeP0 = segment.SlopeP0;
                            uncutToUpdate.SlopeP0onZPlane = segment.SlopeP0onZPlane;
                            uncutToUpdate.StartFlange = segment.StartFlange;
                            uncutToUpdate.StartFlangeType = segment.StartFlangeType;
                            uncutToUpdate.StartIsCuttedFlange = segment.StartIsCuttedFlange;
                            uncutToUpdate.StartEndAngle = segment.StartEndAngle;
                            uncutToUpdate.StartIsCuttedByOpening = segment.StartIsCuttedByOpening;
                            uncutToUpdate.JoinsToOnStart = segment.JoinsToOnStart;
                            if (segment.AdditionalSettings != null)
                            {
                                try
                                {
                                    // A new dictionary with the same entries, so adding or
                                    // removing keys on the uncut segment does not change the
                                    // source. The values themselves are shared.
                                    uncutToUpdate.AdditionalSettings = new Dictionary<string, object>(segment.AdditionalSettings);
                                }
                                catch { }
                            }
                            // Settings and AdditionalSettings are taken only from the start-side
                            // segment. The end block below does not touch them.
                            uncutToUpdate.Settings = segment.Settings;
                        }
                    }
                    catch { }

                    try
                    {
                        // Mirrors the start step at the end point, with the normal reversed. It
                        // copies only the end-side properties.
                        var pointOnPlane = PlaneUtils.NewPlane(_fv.LeftToRight.Negate(), CurveUtils.GetEndPoint(uncutLine, 1));
                        ProfileSegment segment = ProfileSegmentUtils.GetSegmentClosestToPlane<BottomProfileSegment>(pointOnPlane, needed.LeftSegmentGroup.Segments, needed.RightSegmentGroup.Segments);
                        if (updaterInfoData.Any())
                        {
                            segment = ProfileSegmentUtils.GetSegmentClosestToPlane<ProfileSegment>(pointOnPlane, updaterInfoData, new List<ProfileSegment>());
                        }

                        if (!(segment is null))
                        {
                            uncutToUpdate.IsEndRight = segment.IsEndRight;
                            uncutToUpdate.IsTConnectionEnd = segment.IsTConnectionEnd;
                            uncutToUpdate.LengthenAnalyticalLines1 = segment.LengthenAnalyticalLines1;
                            uncutToUpdate.VJoinData.SetEnd(segment.VJoinData.End);
                            uncutToUpdate.SlopeP1 = segment.SlopeP1;
                            uncutToUpdate.SlopeP1onZPlane = segment.SlopeP1onZPlane;
                            uncutToUpdate.EndFlange = segment.EndFlange;
                            uncutToUpdate.EndFlangeType = segment.EndFlangeType;
                            uncutToUpdate.EndIsCuttedByFlange = segment.EndIsCuttedByFlange;
                            uncutToUpdate.EndIsCuttedByOpening = segment.EndIsCuttedByOpening;
                            uncutToUpdate.JoinsToOnEnd = segment.JoinsToOnEnd;
                        }
                    }
                    catch { }
                }

                // Reconciliation runs once, after every needed uncut segment has been filled in.
                var bottomPlateUnCutSegments = current.GetBottomPlateUnCutSegments();
                UpdateUnCutSegments(bottomPlateUnCutSegments, neededBottomPlateUnCutSegments);

            }
            catch { }
        }

        /// <summary>
        /// Changes only beams and profile curves. Returns at once when there are no existing uncut
        /// segments.
        /// </summary>
        private void UpdateUnCutSegments(List<ProfileSegment> existingUncutSegments, List<ProfileSegment> uncutSegments)
        {
            try
            {

                if (existingUncutSegments == null || existingUncutSegments.Count <= 0) return;
                // With no needed uncut segments, the beams of every existing one are removed.
                if (uncutSegments == null || uncutSegments.Count == 0)
                {
                    try
                    {
                        existingUncutSegments.ForEach(x => x.RemoveAllBeams(_doc));
                    }
                    catch { }
                }

                if (!_isUncutByOpeningPlate)
                {
                    try
                    {
                        existingUncutSegments.ForEach(x => x.RemoveAllBeams(_doc));
                    }
                    catch { }
                }

                List<BottomProfileSegment> segmentsToRemove = new List<BottomProfileSegment>();
                foreach (BottomProfileSegment existingUncutSegment in existingUncutSegments)
                {
                    try
                    {
                        // Matches by equal curve geometry. The needed segment then takes the
                        // existing ProfileCurve object, along with the framing beams that object
                        // manages.
                        var target = uncutSegments.Find(x => x.ProfileCurve is not null
                            && x.ProfileCurve.IsEqualCurves(existingUncutSegment.ProfileCurve.GetCurve()));
                        if (target is not null)
                        {
                            target.ProfileCurve = existingUncutSegment.ProfileCurve;
                        }
                        else
                        {
                            // Existing segments with no matching curve are collected, and their
                            // beams are removed after the loop.
                            segmentsToRemove.Add(existingUncutSegment);
                        }
                    }
                    catch { }
                }

                if (!segmentsToRemove.Any()) return;
                try
                {
                    segmentsToRemove.ForEach(x => x.RemoveAllBeams(_doc));
                }
                catch { }
            }
            catch { }
        }
    }
}
