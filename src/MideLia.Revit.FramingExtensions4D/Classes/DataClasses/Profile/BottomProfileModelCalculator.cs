/*
 * Builds a BottomProfileModel from a profile's bottom or top curves. The curves are split at a
 * centre curve into left and right segments, each segment's length and pitches go into a FrameInfo
 * math model, and nodes are made between neighbouring segments. GetBottomProfileModel drives the
 * path: FillFrameInfoBottom and its two walkers fill the FrameInfo lists and the segments
 * together. SetBottomProfileSegmentGroupParametersGetNodes then reads those lists back by index
 * and links nodes by UID, and FilterOut90DegreeNodes flags some nodes as deleted. The two private
 * fields are set at the start of each call and read later in that call by the plate miter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.Geometry.DataClasses;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Utilities;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile
{
    /// <summary>
    /// DatumPlane, _frame, _frameHost and UseCenterAnSplitToLeftRightSegmnetGroups are not declared
    /// here and come from ProfileModelCalculatorBase. One instance can serve several calls, but
    /// each GetBottomProfileModel call overwrites the two fields below.
    /// </summary>
    public class BottomProfileModelCalculator : ProfileModelCalculatorBase
    {
        /// <summary>
        /// Handed to PlatesEndPointMiter during node building. It is reassigned from the
        /// isOpeningProfile argument on every call, so it never carries over from an earlier call.
        /// </summary>
        private bool _isOpeningProfile;
        /// <summary>
        /// Also handed to PlatesEndPointMiter. It is reassigned on every call, so it is null when
        /// the caller passes no ridge block.
        /// </summary>
        private RidgeBlock _externalRidgeBlock;

        /// <summary>
        /// Adds nothing of its own; every argument goes to the base class.
        /// </summary>
        public BottomProfileModelCalculator(FrameDatumPlane datumPlane, XYZ profileCenterPoint, TotalFrame frame, FramingHost frameHost, double coreLayerWidth,
            ProfileEdgeCurvesWithSlopedFaceInfo profileCurvesWithJoinedSlopedFaceInfo)
            : base(datumPlane, profileCenterPoint, frame, frameHost, coreLayerWidth, profileCurvesWithJoinedSlopedFaceInfo)
        {
        }

        /// <summary>
        /// Returns the model with its math model, left, right and uncut segment groups, and nodes
        /// filled. When fromTop is true, the walkers take TopCurves instead of BottomCurves and the
        /// uncut group is left as an empty list.
        /// </summary>
        public BottomProfileModel GetBottomProfileModel(ProfileCurveModel profileModel, XYZ tmpFrameCenter,
            Framing.Symbols.FamilySymbolAndDimensionData bottomSymbol, 
            Framing.Symbols.FamilySymbolAndDimensionData verticalStudSymbol, double bottomWithExternal = 0, bool fromTop = false,
            bool? rotateBySlopeExternal = null, RidgeBlock externalRidgeBlock = null, bool isOpeningProfile = false)
        {
            // These must be set before SetBottomProfileSegmentGroupParametersGetNodes runs,
            // because the miter it creates reads them.
            _externalRidgeBlock = externalRidgeBlock;
            _isOpeningProfile = isOpeningProfile;
            double bottom = 0;
            // A value within tolerance of zero leaves bottom at exactly 0, so rounding noise is
            // not passed into the FrameInfo.
            if (!DoubleUtilities.IsDoublesEqual(bottomWithExternal, 0))
            {
                bottom = bottomWithExternal;
            }

            double bottomDimB = 0;
            // Without a vertical stud symbol, the B dimension given to the FrameInfo is 0.
            if (verticalStudSymbol != null)
            {
                bottomDimB = verticalStudSymbol.B;
            }

            // Left points along the datum plane's left-to-right direction and Right is its exact
            // opposite. The walkers measure pitches from these two vectors, so a left segment
            // running along Left gets a pitch of about 0.
            var resultBottomModel = new BottomProfileModel
            {
                MathModel = new FrameInfo(bottom, bottomDimB, false)
                {
                    Left = DatumPlane.LeftToRight,
                    Right = DatumPlane.LeftToRight.Negate(),
                    Center = tmpFrameCenter,
                    Fv = DatumPlane
                }
            };

            List<BottomProfileSegment> bottomSegments;
            // Both branches use the same walker; only the source curve list differs.
            if (!fromTop)
            {
                bottomSegments = FillFrameInfoBottom(profileModel.BottomCurves, resultBottomModel.MathModel, bottomSymbol?.Symbol);
            }
            else
            {
                bottomSegments = FillFrameInfoBottom(profileModel.TopCurves, resultBottomModel.MathModel,
                    bottomSymbol?.Symbol);
            }
            // Uncut segments come only from BottomCurvesUnCut. Each is given number 0 and side
            // Left and is flattened onto the datum plane at once.
            resultBottomModel.UnCutSegmentGroup.Segments = new List<BottomProfileSegment>();
            if (!fromTop)
            {
                foreach (var curve in profileModel.BottomCurvesUnCut)
                {
                    var segment = new BottomProfileSegment(curve, 0, FrameSide.Left, bottomSymbol?.Symbol);
                    segment.ProfileCurve.SetCurve(DatumPlane.PushCurveOnPlane(segment.ProfileCurve.GetCurve()));
                    resultBottomModel.UnCutSegmentGroup.Segments.Add(segment);
                }
            }

            // Sloped face info is set while the cut segments still hold their original curves;
            // those curves are pushed onto the datum plane only in the loop below. The uncut
            // segments were already flattened above.
            SetSegmentSlopedFaceInfo<BottomProfileSegment>(bottomSegments);
            SetSegmentSlopedFaceInfo<BottomProfileSegment>(resultBottomModel.UnCutSegmentGroup.Segments);
            foreach (var bottomSegment in bottomSegments)
            {
                // Null entries are skipped and the rest are routed by Side, keeping creation
                // order. That order matches the FrameInfo lists, because each walker adds a list
                // entry and a segment together.
                if (bottomSegment != null)
                {
                    bottomSegment.ProfileCurve.SetCurve(DatumPlane.PushCurveOnPlane(bottomSegment.ProfileCurve.GetCurve()));
                    if (bottomSegment.Side == FrameSide.Left)
                        resultBottomModel.LeftSegmentGroup.Segments.Add(bottomSegment);
                    else if (bottomSegment.Side == FrameSide.Right)
                        resultBottomModel.RightSegmentGroup.Segments.Add(bottomSegment);
                }
            }
            
            // Must follow the routing loop. It pairs group Segments[i] with the FrameInfo entries
            // at the same index, so each group needs at least as many segments as its side's
            // length list has entries.
            resultBottomModel.ProfileNodes = SetBottomProfileSegmentGroupParametersGetNodes(
                resultBottomModel.LeftSegmentGroup, resultBottomModel.RightSegmentGroup, resultBottomModel.MathModel,
                DatumPlane.BottomToTop);
            var bottomProfileSegmentGroup = resultBottomModel.UnCutSegmentGroup;
            var bottomLeftSegmentGroup = resultBottomModel.LeftSegmentGroup;
            var bottomRightSegmentGroup = resultBottomModel.RightSegmentGroup;

            // Computed once and only passed through to FillUncutInfo, together with the tools
            // setting.
            var isProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetOrBottomTopRotateBySlope =
                (WallFramingManager.IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(profileModel, _frame));


            // Works on the three group Segments lists and on the node list built above, so it must
            // follow node creation.
            FillUncutInfo(
                DatumPlane.FrameHost.Document,
                _frame.FrameOpenings, bottomProfileSegmentGroup.Segments, bottomLeftSegmentGroup.Segments,
                bottomRightSegmentGroup.Segments, resultBottomModel.ProfileNodes,
                _frame.CommonWallFrameInfo.ToolsSettings.PrioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset,
                isProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetOrBottomTopRotateBySlope
            );

            // Face-plane filling is the last step and sees the fully linked model.
            var symbolsFiller = new BottomProfileSegmentsFacePlaneFiller(_frame);
            
            symbolsFiller.Fill(resultBottomModel);
            return resultBottomModel;
        }

        /// <summary>
        /// Returns both sides' segments in creation order. The side that agrees with the first
        /// curve is walked forward from index 0 up to the centre curve; the other side is walked
        /// backward from the last curve down to where the first walk stopped. Example: five curves,
        /// centre at index 2, first curve along Left, matched as a centre curve rather than by the
        /// centre point: left gets curves 0, 1, 2 and right gets 4 then 3. An exception, including
        /// one from an empty curve list, returns whatever was collected so far.
        /// </summary>
        private List<BottomProfileSegment> FillFrameInfoBottom(List<Curve> topCurves, FrameInfo bottomFrame,
            FamilySymbol framingSymbol)
        {
            var result = new List<BottomProfileSegment>();
            try
            {
                XYZ segmentsCenterPoint = null;
                var centerCurves = new List<Curve>();
                // When exactly one centre curve is found, the centre point is moved to that
                // curve's middle. The walkers then test each curve against that point.
                if (UseCenterAnSplitToLeftRightSegmnetGroups)
                {
                    centerCurves = GetCenterCurves(topCurves, out segmentsCenterPoint);

                    if (centerCurves.Count == 1)
                    {
                        segmentsCenterPoint = centerCurves[0].GetMiddlePointOfCurve();
                    }
                }


                // Without centre splitting, centerCurves stays empty and the point stays null, so
                // the first walk takes every curve and returns the curve count, and the second
                // walk adds nothing. With splitting on but no centre curve found, the list stays
                // empty.
                if ((UseCenterAnSplitToLeftRightSegmnetGroups && centerCurves.Count >= 1) ||
                    !UseCenterAnSplitToLeftRightSegmnetGroups)
                {
                    // The first curve's direction picks the starting side. A negative dot product
                    // with Left means the curves run toward Right, so the right side is walked
                    // first. A dot of exactly 0 still starts on the left.
                    var firstPointVectorOfTopCurves = topCurves[0].GetVectorOfCurve();
                    double dot = bottomFrame.Left.DotProduct(firstPointVectorOfTopCurves);
                    bool tryLeftToRightFirst = true;
                    if (dot < 0)
                    {
                        tryLeftToRightFirst = false;
                    }

                    // returnIndex is where the backward walk must stop. inversedReturnIndex
                    // becomes 1 when the first walk ended on the curve holding the centre point,
                    // and it is used as the second walk's first segment number.
                    int returnIndex = 0;
                    int inversedReturnIndex = 0;
                    int inversedStartCounter = 0;

                    if (tryLeftToRightFirst)
                    {
                        returnIndex = FillBottomLeftFrameInfo(DatumPlane.Normal, topCurves, centerCurves, ref result,
                            out inversedReturnIndex, 0, bottomFrame, segmentsCenterPoint, framingSymbol);
                        FillBottomRightFrameInfo(DatumPlane.Normal, topCurves, centerCurves, ref result,
                            out inversedStartCounter, returnIndex, bottomFrame, segmentsCenterPoint, framingSymbol, true,
                            inversedReturnIndex);
                    }
                    else
                    {
                        returnIndex = FillBottomRightFrameInfo(DatumPlane.Normal, topCurves, centerCurves, ref result,
                            out inversedReturnIndex, 0, bottomFrame, segmentsCenterPoint, framingSymbol);
                        FillBottomLeftFrameInfo(DatumPlane.Normal, topCurves, centerCurves, ref result,
                            out inversedStartCounter, returnIndex, bottomFrame, segmentsCenterPoint, framingSymbol, true,
                            inversedReturnIndex);
                    }
                }
            }
            catch
            {
            }

            return result;
        }

        /// <summary>
        /// Finds the curve or curves at the profile's highest point. The centre point is the middle
        /// of all max-Z profile points when there are several, otherwise the single point, and it
        /// is then adjusted by DatumPlane for arcs. The point is returned even if an exception cuts
        /// the search short; it is XYZ.Zero if the failure comes before it is computed.
        /// </summary>
        private List<Curve> GetCenterCurves(List<Curve> topCurves, out XYZ segmentCenterPoint)
        {
            XYZ bottomCenter = XYZ.Zero;
            var resultCurves = new List<Curve>();
            try
            {
                var tmpCurveArray = new CurveArray();
                foreach (var curve in topCurves)
                {
                    tmpCurveArray.Append(curve);
                }

                var allMaxZProfilePoints = BaseProfileManager.GetMaxZProfilePoints(tmpCurveArray);
                if (allMaxZProfilePoints != null && allMaxZProfilePoints.Count > 1)
                {
                    bottomCenter = allMaxZProfilePoints.GetMiddlePoint();
                }
                else
                {
                    bottomCenter = allMaxZProfilePoints[0];
                }

                bottomCenter = DatumPlane.RecalculateMiddlePointIfArc(bottomCenter, _frame.CommonWallFrameInfo.FrameV.Normal);
                // Walking in list order, every curve with an end at the centre point is collected.
                // A curve that only contains the point is collected and ends the walk. Example: if
                // the two max-Z points are the ends of a flat top curve, their middle projects to
                // itself only on that curve, so that curve alone is returned.
                foreach (var curve in topCurves)
                {
                    if (curve.GetEndPoint(0).IsAlmostEqualTo(bottomCenter) || curve.GetEndPoint(1).IsAlmostEqualTo(bottomCenter))
                    {
                        resultCurves.Add(curve);
                    }
                    else if (curve.GetPointProjected(bottomCenter).IsAlmostEqualTo(bottomCenter))
                    {
                        resultCurves.Add(curve);
                        break;
                    }
                }

                if (resultCurves.Count == 0)
                {
                    // Fallback when nothing touches the centre point: curves are ordered by the
                    // smaller of their two end-point distances to it, and the closest one is
                    // taken. Ties keep list order, because LINQ OrderBy is stable.
                    var result = topCurves.Select(curve => new
                    {
                        curve,
                        p0 = curve.GetEndPoint(0)
                    }).Select(a => new
                    {
                        a.curve,
                        a.p0,
                        p1 = a.curve.GetEndPoint(1)
                    }).Select(a => new
                    {
                        a.curve,
                        a.p0,
                        a.p1,
                        distance0 = bottomCenter.DistanceTo(a.p0)
                    }).Select(a => new
                    {
                        a.curve,
                        a.p0,
                        a.p1,
                        a.distance0,
                        distance1 = bottomCenter.DistanceTo(a.p1)
                    }).Select(a => new
                    {
                        a.curve,
                        a.p0,
                        a.p1,
                        a.distance0,
                        a.distance1,
                        minDistance = Math.Min(a.distance0, a.distance1)
                    }).OrderBy(a => a.minDistance).Select(a => a.curve);
                    resultCurves.Add(result.First());
                }
            }
            catch
            {
            }

            segmentCenterPoint = bottomCenter;
            return resultCurves;
        }

        /// <summary>
        /// When inversed is false, this walks forward from indexToStartFrom and stops after the
        /// centre curve. It returns the index just past that curve. When inversed is true, it walks
        /// backward from the last curve. Curve vectors are negated in that direction so the pitch
        /// is still measured outward from the centre. If the forward walk reaches no centre curve,
        /// the result index is the curve count.
        /// </summary>
        private int FillBottomLeftFrameInfo(XYZ frameHostNormal, List<Curve> topCurves, List<Curve> centerCurves,
            ref List<BottomProfileSegment> result, out int inversedStartCounter, int indexToStartFrom,
            FrameInfo BottomFrame,
            XYZ centerPointOfSegments, FamilySymbol framingSymbol, bool inversed = false, int startCounter = 0)
        {
            // Stays 0 unless the walk ends on a curve containing the single centre point.
            inversedStartCounter = 0;
            int returnIndex = 0;
            try
            {
                // Each segment gets two pitches: one about the host normal (PitchL) and one about
                // world Z (PitchLonZplane).
                XYZ frameVerticalAxesNormalToSegments = XYZ.BasisZ;
                if (!inversed)
                {
                    for (int i = indexToStartFrom; i < topCurves.Count; i++)
                    {
                        Curve curve = topCurves[i];
                        // This check comes before the general add, so a curve holding the single
                        // centre point is added only once and ends the walk.
                        if (centerCurves.Count == 1)
                        {
                            if (centerPointOfSegments != null &&
                                curve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments))
                            {
                                BottomFrame.L_L.Add(curve.ApproximateLength);
                                BottomFrame.PitchL.Add(
                                    BottomFrame.Left.AngleOnPlaneTo(curve.GetVectorOfCurve(), frameHostNormal));
                                BottomFrame.PitchLonZplane.Add(BottomFrame.Left.AngleOnPlaneTo(curve.GetVectorOfCurve(),
                                    frameVerticalAxesNormalToSegments));
                                BottomLeftProfileSegment bottomLeftProfileSegment = new BottomLeftProfileSegment(curve,
                                    startCounter++, framingSymbol, FrameSide.Left);
                                result.Add(bottomLeftProfileSegment);
                                inversedStartCounter = 1;
                                // Returns the index after this curve, so the other side's backward
                                // walk stops before reaching it.
                                return ++i;
                            }
                        }

                        // Pitch is the angle from Left to the curve direction, measured about the
                        // host normal. A curve pointing along Left gives 0 or a value near 2π, and
                        // the node step later stores that as 0.
                        XYZ vectorOfCurve = curve.GetVectorOfCurve();
                        double pitch = BottomFrame.Left.AngleOnPlaneTo(vectorOfCurve, frameHostNormal);
                        BottomFrame.PitchL.Add(pitch);
                        BottomFrame.PitchLonZplane.Add(BottomFrame.Left.AngleOnPlaneTo(vectorOfCurve,
                            frameVerticalAxesNormalToSegments));
                        double length = curve.ApproximateLength;
                        BottomFrame.L_L.Add(length);
                        BottomLeftProfileSegment item = new BottomLeftProfileSegment(curve, startCounter++, framingSymbol,
                            FrameSide.Left);
                        result.Add(item);
                        // Stops after adding a curve that CurveUtils.IsCurvesEqual matches against
                        // the centre curves, so the centre curve stays on this side.
                        if (CurveUtils.IsCurvesEqual(curve, centerCurves))
                        {
                            return ++i;
                        }
                    }
                    returnIndex = topCurves.Count;
                }
                else
                {
                    // Runs from the last curve down to indexToStartFrom inclusive, so the first
                    // segment made here is the outermost curve on this side.
                    for (int i = topCurves.Count - 1; i >= indexToStartFrom; i--)
                    {
                        Curve curve = topCurves[i];
                        if (centerPointOfSegments != null &&
                            curve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments) &&
                            centerCurves.Count == 1)
                        {
                            BottomFrame.L_L.Add(curve.ApproximateLength);
                            BottomFrame.PitchL.Add(
                                BottomFrame.Left.AngleOnPlaneTo(curve.GetVectorOfCurve(), frameHostNormal));
                            BottomFrame.PitchLonZplane.Add(BottomFrame.Left.AngleOnPlaneTo(curve.GetVectorOfCurve(),
                                frameVerticalAxesNormalToSegments));
                            BottomLeftProfileSegment bottomLeftProfileSegment = new BottomLeftProfileSegment(curve,
                                startCounter++, framingSymbol, FrameSide.Left);
                            result.Add(bottomLeftProfileSegment);
                            inversedStartCounter = 1;
                            return ++i;
                        }
                        XYZ vectorOfCurve = curve.GetVectorOfCurve();
                        vectorOfCurve = vectorOfCurve.Negate();
                        double pitch = BottomFrame.Left.AngleOnPlaneTo(vectorOfCurve, frameHostNormal);
                        BottomFrame.PitchL.Add(pitch);
                        BottomFrame.PitchLonZplane.Add(BottomFrame.Left.AngleOnPlaneTo(vectorOfCurve,
                            frameVerticalAxesNormalToSegments));
                        double length = curve.ApproximateLength;
                        BottomFrame.L_L.Add(length);
                        BottomLeftProfileSegment item = new BottomLeftProfileSegment(curve, startCounter++, framingSymbol,
                            FrameSide.Left);
                        result.Add(item);
                    }
                }
            }
            catch
            {
            }

            // The forward walk returns the curve count when it meets no centre curve. A full
            // backward walk returns 0, and the caller ignores the second walk's return value.
            return returnIndex;
        }

        /// <summary>
        /// Right-side mirror of FillBottomLeftFrameInfo. Lengths go to L_R, and pitches measured
        /// from Right go to PitchR and PitchRonZplane. A curve holding the centre point gets number
        /// 0 instead of the running counter, but the node step renumbers every segment by position
        /// anyway.
        /// </summary>
        private int FillBottomRightFrameInfo(XYZ frameHostNormal, List<Curve> topCurves, List<Curve> centerCurves,
            ref List<BottomProfileSegment> result, out int inversedStartCounter, int indexToStartFrom,
            FrameInfo BottomFrame, XYZ centerPointOfSegments, FamilySymbol framingSymbol, bool inversed = false,
            int startCounter = 0)
        {
            inversedStartCounter = 0;
            int returnIndex = 0;
            try
            {
                XYZ frameVerticalAxesNormalToSegments = XYZ.BasisZ;
                if (!inversed)
                {
                    // Forward walk from the start index, ending after the centre curve or the
                    // curve holding the centre point.
                    for (int i = indexToStartFrom; i < topCurves.Count; i++)
                    {
                        Curve curve = topCurves[i];
                        if (centerPointOfSegments != null &&
                            curve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments) &&
                            centerCurves.Count == 1)
                        {
                            BottomFrame.L_R.Add(curve.ApproximateLength);
                            BottomFrame.PitchR.Add(
                                BottomFrame.Right.AngleOnPlaneTo(curve.GetVectorOfCurve(), frameHostNormal));
                            BottomFrame.PitchRonZplane.Add(BottomFrame.Right.AngleOnPlaneTo(curve.GetVectorOfCurve(),
                                frameVerticalAxesNormalToSegments));
                            BottomRightProfileSegment r2 = new BottomRightProfileSegment(curve, 0, framingSymbol,
                                FrameSide.Right);
                            result.Add(r2);
                            inversedStartCounter = 1;
                            return ++i;
                        }

                        XYZ vectorOfCurve = curve.GetVectorOfCurve();
                        double pitch = BottomFrame.Right.AngleOnPlaneTo(vectorOfCurve, frameHostNormal);
                        BottomFrame.PitchR.Add(pitch);
                        BottomFrame.PitchRonZplane.Add(BottomFrame.Right.AngleOnPlaneTo(vectorOfCurve,
                            frameVerticalAxesNormalToSegments));
                        BottomFrame.L_R.Add(curve.ApproximateLength);
                        BottomRightProfileSegment bottomRightProfileSegment =
                            new BottomRightProfileSegment(curve, startCounter++, framingSymbol, FrameSide.Right);
                        result.Add(bottomRightProfileSegment);
                        if (!inversed && CurveUtils.IsCurvesEqual(curve, centerCurves))
                        {
                            return ++i;
                        }
                    }
                    returnIndex = topCurves.Count;
                }
                else
                {
                    // Backward walk from the last curve down to where the first walk stopped.
                    for (int i = topCurves.Count - 1; i >= indexToStartFrom; i--)
                    {
                        Curve curve = topCurves[i];
                        if (centerPointOfSegments != null &&
                            curve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(centerPointOfSegments) &&
                            centerCurves.Count == 1)
                        {
                            BottomFrame.L_R.Add(curve.ApproximateLength);
                            BottomFrame.PitchR.Add(
                                BottomFrame.Right.AngleOnPlaneTo(curve.GetVectorOfCurve(), frameHostNormal));
                            BottomFrame.PitchRonZplane.Add(BottomFrame.Right.AngleOnPlaneTo(curve.GetVectorOfCurve(),
                                frameVerticalAxesNormalToSegments));
                            BottomRightProfileSegment r2 = new BottomRightProfileSegment(curve, 0, framingSymbol,
                                FrameSide.Right);
                            result.Add(r2);
                            inversedStartCounter = 1;
                            return ++i;
                        }

                        var vectorOfCurve = curve.GetVectorOfCurve();
                        // Negating points the backward-walked curve away from the centre, so its
                        // pitch from Right is measured outward, as on the left side.
                        if (inversed)
                            vectorOfCurve = vectorOfCurve.Negate();
                        double pitch = BottomFrame.Right.AngleOnPlaneTo(vectorOfCurve, frameHostNormal);
                        BottomFrame.PitchR.Add(pitch);
                        BottomFrame.PitchRonZplane.Add(BottomFrame.Right.AngleOnPlaneTo(vectorOfCurve,
                            frameVerticalAxesNormalToSegments));
                        double length = curve.ApproximateLength;
                        BottomFrame.L_R.Add(length);
                        BottomRightProfileSegment item = new BottomRightProfileSegment(curve, startCounter++, framingSymbol,
                            FrameSide.Right);
                        result.Add(item);
                    }
                }
            }
            catch
            {
            }

            return returnIndex;
        }

        /// <summary>
        /// Copies the FrameInfo lists into segment properties and makes one node per segment, then
        /// fills miter planes and perpendicular info. Left node i follows left segment i: its
        /// LeftSegmentUID is segment i and its RightSegmentUID is segment i+1. Right nodes mirror
        /// this. Example with two segments per side: L0, node0, L1, node1 and then node3, R1,
        /// node2, R0. The inner nodes node1 and node3 each lack one segment, and the pass further
        /// down pairs them across the centre.
        /// </summary>
        private List<BottomProfileNode> SetBottomProfileSegmentGroupParametersGetNodes(
            LeftProfileSegmentGroup<BottomProfileSegment> bottomLeftSegmentGroup,
            RightProfileSegmentGroup<BottomProfileSegment> bottomRightSegmentGroup,
            FrameInfo BottomFrame, XYZ frameBottomToTopDirection)
        {
            var nodes = new List<BottomProfileNode>();
            for (int i = 0; i < BottomFrame.L_L.Count; i++)
            {
                // DL and HalfPitchForVerticalL are read at the same index, so the FrameInfo must
                // hold an entry for every left length.
                BottomLeftProfileNode bottomLeftProfileNode = new BottomLeftProfileNode(BottomFrame.DL[i], i);
                bottomLeftProfileNode.HalfPitchForVertical = BottomFrame.HalfPitchForVerticalL[i];
                nodes.Add(bottomLeftProfileNode);
                // Segment i's right node is node i, and its left node is node i-1. The first left
                // segment therefore has no left node, and the last left node has no right segment.
                bottomLeftSegmentGroup.Segments[i].RightNodeUID = bottomLeftProfileNode.UID;
                bottomLeftProfileNode.LeftSegmentUID = bottomLeftSegmentGroup.Segments[i].UID;
                if (i != 0)
                {
                    bottomLeftSegmentGroup.Segments[i].LeftNodeUID = nodes[i - 1].UID;
                }

                if (i + 1 != BottomFrame.L_L.Count)
                {
                    bottomLeftProfileNode.RightSegmentUID = bottomLeftSegmentGroup.Segments[i + 1].UID;
                }

                bottomLeftSegmentGroup.Segments[i].Length = BottomFrame.L_L[i];
                bottomLeftSegmentGroup.Segments[i].Number = i;
                bottomLeftSegmentGroup.Segments[i].LengthDrop = BottomFrame.L_L_Drop[i];
                bottomLeftSegmentGroup.Segments[i].Pitch = BottomFrame.PitchL[i];
                bottomLeftSegmentGroup.Segments[i].PitchOnZPlane = BottomFrame.PitchLonZplane[i];
                // AngleOnPlaneTo gives angles in [0, 2π). A pitch within tolerance of 2π means the
                // segment runs along Left, so it is stored as 0; for example, 6.2831853 becomes 0.
                if (DoubleUtilities.IsDoublesEqual(bottomLeftSegmentGroup.Segments[i].Pitch, 2 * Math.PI))
                {
                    bottomLeftSegmentGroup.Segments[i].Pitch = 0;
                }

                // Uses the raw list pitch, before the 2π adjustment above.
                bottomLeftProfileNode.NeedsVerticalStud = BottomFrame.IsPerpendicular(BottomFrame.PitchL[i]);
            }

            // Right nodes are appended after every left node, so right node i sits at
            // nodes[initialLeftCount + i]. The previous right node is looked up with that offset.
            var initialLeftCount = nodes.Count;
            for (int i = 0; i < BottomFrame.L_R.Count; i++)
            {
                BottomRightProfileNode bottomRightProfileNode = new BottomRightProfileNode(BottomFrame.DR[i], i);
                bottomRightProfileNode.HalfPitchForVertical = BottomFrame.HalfPitchForVerticalR[i];
                nodes.Add(bottomRightProfileNode);
                bottomRightSegmentGroup.Segments[i].LeftNodeUID = bottomRightProfileNode.UID;
                bottomRightProfileNode.RightSegmentUID = bottomRightSegmentGroup.Segments[i].UID;
                if (i != 0)
                {
                    bottomRightSegmentGroup.Segments[i].RightNodeUID = nodes[initialLeftCount + (i - 1)].UID;
                }

                if (i + 1 != BottomFrame.L_R.Count)
                {
                    bottomRightProfileNode.LeftSegmentUID = bottomRightSegmentGroup.Segments[i + 1].UID;
                }

                bottomRightSegmentGroup.Segments[i].Length = BottomFrame.L_R[i];
                bottomRightSegmentGroup.Segments[i].Number = i;
                bottomRightSegmentGroup.Segments[i].LengthDrop = BottomFrame.L_R_Drop[i];
                bottomRightSegmentGroup.Segments[i].Pitch = BottomFrame.PitchR[i];
                bottomRightSegmentGroup.Segments[i].PitchOnZPlane = BottomFrame.PitchRonZplane[i];
                // Same 2π-to-0 adjustment as on the left side, with angles measured from Right.
                if (DoubleUtilities.IsDoublesEqual(bottomRightSegmentGroup.Segments[i].Pitch, 2 * Math.PI))
                {
                    bottomRightSegmentGroup.Segments[i].Pitch = 0;
                }

                bottomRightProfileNode.NeedsVerticalStud = BottomFrame.IsPerpendicular(BottomFrame.PitchR[i]);
            }

            // Miter planes are filled only after every UID, length and pitch is set, using this
            // call's ridge block and opening flag.
            new PlatesEndPointMiter(_frame, _frameHost.Document, _externalRidgeBlock, _isOpeningProfile)
                .FillPlanes(bottomLeftSegmentGroup, bottomRightSegmentGroup, true);

            try
            {
                for (int i = 0; i < nodes.Count; i++)
                {
                    // Both flags have the same fixed values for every node.
                    var isMiterBySin = true;
                    var returnInversionMeasuresToProfile = false;
                    var node = nodes[i];
                    var leftSegment =
                        ProfileSegmentUtils.Find(bottomLeftSegmentGroup, bottomRightSegmentGroup, node.LeftSegmentUID);
                    var rightSegment =
                        ProfileSegmentUtils.Find(bottomLeftSegmentGroup, bottomRightSegmentGroup, node.RightSegmentUID);

                    // Only inner nodes lack a segment UID. The last left node borrows the right
                    // segment of the first node with no left segment, which is the last right
                    // node. The check at the next step does the reverse, so the two inner nodes
                    // share the innermost left and right segments.
                    if (rightSegment == null && string.IsNullOrWhiteSpace(node.RightSegmentUID))
                    {
                        var nodeWhereIsRightSegmentUID = nodes.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.LeftSegmentUID));
                        if (nodeWhereIsRightSegmentUID != null)
                        {
                            rightSegment = ProfileSegmentUtils.Find(bottomLeftSegmentGroup,
                                bottomRightSegmentGroup, nodeWhereIsRightSegmentUID.RightSegmentUID);
                        }
                    }
                    
                    if (leftSegment == null && string.IsNullOrWhiteSpace(node.LeftSegmentUID))
                    {
                        var nodeWhereIsRightSegmentUID = nodes.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.RightSegmentUID));
                        if (nodeWhereIsRightSegmentUID != null)
                        {
                            leftSegment = ProfileSegmentUtils.Find(bottomLeftSegmentGroup,
                                bottomRightSegmentGroup, nodeWhereIsRightSegmentUID.LeftSegmentUID);
                        }
                    }
                    // Only nodes with a segment on both sides get PerpendicularInfo.
                    // LeftSegmentMustRemainUnshorthened is true when the pitch counts as
                    // perpendicular but IsAngle90 does not accept it.
                    if (leftSegment != null && rightSegment != null)
                    {
                        if (ProfileSegment.CurrentPitchIsPerpendicular(
                            leftSegment.GetRealPitch(returnInversionMeasuresToProfile, frameBottomToTopDirection)))
                        {
                            if (MitterByParameters.IsAngle90(leftSegment.GetRealPitch(returnInversionMeasuresToProfile, frameBottomToTopDirection), isMiterBySin))
                            {
                                node.PerpendicularInfo =
                                    new PerpendicularSegmentsProfileNodeData { LeftSegmentMustRemainUnshorthened = false };
                            }
                            else
                            {
                                node.PerpendicularInfo =
                                    new PerpendicularSegmentsProfileNodeData { LeftSegmentMustRemainUnshorthened = true };
                            }
                            node.PerpendicularInfo.LeftSegmentIsPerpendicular = true;
                        }

                        // The right check builds a new PerpendicularInfo. When it applies, that
                        // object replaces whatever the left check stored on the node.
                        if (ProfileSegment.CurrentPitchIsPerpendicular(
                            rightSegment.GetRealPitch(returnInversionMeasuresToProfile, frameBottomToTopDirection)))
                        {
                            if (MitterByParameters.IsAngle90(rightSegment.GetRealPitch(returnInversionMeasuresToProfile, frameBottomToTopDirection), isMiterBySin))
                            {
                                node.PerpendicularInfo =
                                    new PerpendicularSegmentsProfileNodeData { LeftSegmentMustRemainUnshorthened = false };
                            }
                            else
                            {
                                node.PerpendicularInfo =
                                    new PerpendicularSegmentsProfileNodeData { LeftSegmentMustRemainUnshorthened = true };
                            }
                            node.PerpendicularInfo.RightSegmentIsPerpendicular = true;
                        }
                    }
                }
            }
            catch
            {
            }

            // Nodes are only flagged Deleted, never removed, so the list keeps one node per
            // segment.
            return FilterOut90DegreeNodes(nodes, bottomLeftSegmentGroup, bottomRightSegmentGroup,
                frameBottomToTopDirection);
        }

        /// <summary>
        /// Flags nodes as Deleted by position and leaves the list itself unchanged. An exception
        /// ends the filtering, keeping the flags set so far. With one node or none there is no
        /// pair, so nothing is flagged.
        /// </summary>
        private static List<BottomProfileNode> FilterOut90DegreeNodes(List<BottomProfileNode> topProfileNodes,
            LeftProfileSegmentGroup<BottomProfileSegment> topLeftSegmentGroup,
            RightProfileSegmentGroup<BottomProfileSegment> topRightSegmentGroup, XYZ frameBottomToTopDirection)
        {
            try
            {
                // Negated so the direction points from top to bottom.
                frameBottomToTopDirection = frameBottomToTopDirection.Negate();
                var sortedFromLeftToRight = topProfileNodes.SortFromLeftToRight();
                if (sortedFromLeftToRight.Count > 1)
                {
                    // Compares each node with the next one in left-to-right order. When the vector
                    // between their points is vertical, one node of the pair is flagged: the first
                    // if the vector equals the top-to-bottom direction, otherwise the second.
                    for (int i = 0; i < sortedFromLeftToRight.Count - 1; i++)
                    {
                        XYZ firstNodePoint = GetBottomProfileNodePoint(topLeftSegmentGroup, topRightSegmentGroup,
                            sortedFromLeftToRight,
                            i);
                        XYZ secondNodePoint = GetBottomProfileNodePoint(topLeftSegmentGroup, topRightSegmentGroup,
                            sortedFromLeftToRight, i + 1);
                        if (firstNodePoint != null && secondNodePoint != null)
                        {
                            var vector = firstNodePoint.GetVector(secondNodePoint);
                            if (vector.IsVectorsEqualAnySide(frameBottomToTopDirection))
                            {
                                if (vector.IsVectorsEqual(frameBottomToTopDirection))
                                {
                                    sortedFromLeftToRight[i].Deleted = true;
                                }
                                else
                                {
                                    sortedFromLeftToRight[i + 1].Deleted = true;
                                }
                            }
                            else if (vector.IsVectorsEqualAnySide(XYZ.Zero))
                            {
                                if (sortedFromLeftToRight[i].Deleted)
                                {
                                    sortedFromLeftToRight[i + 1].Deleted = true;
                                }
                            }
                        }
                    }

                    // The innermost left node is flagged in every case. The innermost right node
                    // is also flagged unless both were still undeleted. Example: neither deleted
                    // gives left flagged and right kept; either one already deleted gives both
                    // flagged.
                    var lastLeftVert =
                        sortedFromLeftToRight.LastOrDefault(x => x is BottomLeftProfileNode);
                    var firstRightVert = sortedFromLeftToRight.FirstOrDefault(x => x is BottomRightProfileNode);
                    if (lastLeftVert != null && firstRightVert != null)
                    {
                        if (!lastLeftVert.Deleted && !firstRightVert.Deleted)
                        {
                            lastLeftVert.Deleted = true;
                        }
                        else
                        {
                            lastLeftVert.Deleted = true;
                            firstRightVert.Deleted = true;
                        }
                    }

                    // When a side has no nodes at all, the last node in left-to-right order is
                    // flagged.
                    if (lastLeftVert == null && sortedFromLeftToRight.Any())
                    {
                        sortedFromLeftToRight.LastOrDefault().Deleted = true;
                    }

                    if (firstRightVert == null && sortedFromLeftToRight.Any())
                    {
                        sortedFromLeftToRight.LastOrDefault().Deleted = true;
                    }
                }
            }
            catch
            {
            }

            return topProfileNodes;
        }

        /// <summary>
        /// A node's point is the end of the segment on its left. When no left segment is found, it
        /// is the start of the segment on its right. It is null if a lookup or point read throws,
        /// and the caller then skips that pair.
        /// </summary>
        private static XYZ GetBottomProfileNodePoint(LeftProfileSegmentGroup<BottomProfileSegment> topLeftSegmentGroup,
            RightProfileSegmentGroup<BottomProfileSegment> topRightSegmentGroup,
            List<BottomProfileNode> sortedFromLeftToRight, int i)
        {
            try
            {
                ProfileSegment alignedSegment = ProfileSegmentUtils.Find(
                    topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight[i].LeftSegmentUID);
                if (alignedSegment == null)
                {
                    alignedSegment = ProfileSegmentUtils.Find(
                        topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight[i].RightSegmentUID);
                    return alignedSegment.ProfileCurve.GetStartPoint();
                }
                else
                {
                    return alignedSegment.ProfileCurve.GetEndPoint();
                }
            }
            catch
            {
            }

            return null;
        }
    }
}
