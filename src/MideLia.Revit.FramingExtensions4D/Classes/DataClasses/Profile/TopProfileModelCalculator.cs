/*
 * Builds the top profile model of a frame by splitting the top curves at the profile's top center
 * point into a left run and a right run of segments. GetTopProfileModel drives the whole path.
 * FillFrameInfoTop records each segment's length and pitches in a FrameInfo math model.
 * SetTopProfileSegmentGroupParametersGetNodes copies those values onto the segments and links them
 * through profile nodes. FilterOut90DegreeNodes then flags nodes as deleted, and
 * FillSlopeForAttachedTopWall shifts segments under a sloped attached wall top. The FrameInfo
 * lists and segment groups are filled in one order and matched by index. Most steps swallow
 * exceptions and keep partial results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Utilities;
using MideLia.ElementUtils;
using DimensionGenerator;
using MideLia.BimCore.Revit2019.ElementProrertyManagers;
using MideLia.COMInterop;
using MideLia.Common;
using MideLia.Controls.MainTabPanel;
using MideLia.Controls.MainTabPanel.Framing;
using MideLia.ElementUtils.ProgressBar;
using MideLia.Finishes;
using MideLia.Geometry;
using MideLia.Geometry.DataClasses;
using MideLia.Geometry.ElementGeometryExtensions;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane;
using MideLia.GeometryAnalyzer.Analyzers.ReintersectOnLayerByPlane.Misc;
using MideLia.GeometryAnalyzer.Elements;
using MideLia.GlobalConstants.SettingKeys.Framing;
using MideLia.Models.CoreHoles;
using MideLia.Repository.LayerDB;
using MideLia.Repository.WallFrameDB.DataModels;
using MideLia.Revit.CompoundStructureExtensionsManager;
using MideLia.Revit.DimensionUtils.BarrierUtils.DataModels;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingSettings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.WallFramingSettingsReaders;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Models;
using MideLia.Revit.FramingExtensions4D.Resources;
using MideLia.Revit.FramingExtensions4D.Update;
using MideLia.Revit.MenuBuilder.ArchFramingExtensions4DTabPanel;
using MideLia.Revit.SortAndCope.Wall;
using MideLia.Revit.UnitUtilities;
using AcC9GlobalConstants.ParameterKeys;
using AcC9GlobalConstants.SettingKeys.Framing;
using AcC9Repository.LayerDB.Db2;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

/// <summary>
/// Calculator for the top edge of a frame profile; each GetTopProfileModel call returns a fresh
/// TopProfileModel, while the datum plane, center point, frame and host come from the base class.
/// </summary>
public class TopProfileModelCalculator : ProfileModelCalculatorBase
{
    /// <summary>
    /// Core layer of the host's compound structure; FillSlopeForAttachedTopWall skips the slope
    /// pass when it is null and reads its distance and width to size the vertical shift.
    /// </summary>
    private readonly CompoundStructureLayerInfo _coreLayerInfo;

    /// <summary>
    /// Overwritten from the argument on every GetTopProfileModel call.
    /// </summary>
    private bool _isOpeningProfile;

    /// <summary>
    /// Only the core layer info is kept here; every other argument is handed to the base
    /// calculator.
    /// </summary>
    public TopProfileModelCalculator(FrameDatumPlane datumPlane, XYZ profileCenterPoint,
        CompoundStructureLayerInfo coreLayerInfo, TotalFrame frame, FramingHost frameHost,
        double coreLayerWidth, ProfileEdgeCurvesWithSlopedFaceInfo profileCurvesWithJoinedSlopedFaceInfo)
        : base(datumPlane, profileCenterPoint, frame, frameHost, coreLayerWidth, profileCurvesWithJoinedSlopedFaceInfo)
    {
        _coreLayerInfo = coreLayerInfo;
    }

    /// <summary>
    /// Returns a model with the left and right cut segment groups, the uncut segments, the math
    /// model and the profile nodes. The step order matters: segments must be split and sorted into
    /// groups before nodes are built from them, slopes are applied after the nodes exist, and the
    /// face plane filler runs last on the final curves.
    /// </summary>
    public TopProfileModel GetTopProfileModel(MideLia.Geometry.DataClasses.ProfileCurveModel profileModel,
        XYZ tmpFrameCenter, FamilySymbolAndDimensionData topPlateSymbol, FamilySymbolAndDimensionData verticalSymbol,
        double topWithExternal = 0, bool isOpeningProfile = false)
    {
        _isOpeningProfile = isOpeningProfile;
        TopProfileModel result = new();
        // Default value for the FrameInfo's first argument; it is also passed to the attached-wall
        // slope step.
        double u = PlateFrameExtensionUtils.GetLastConnectableElementFlangeTopPlate(_frame, _frameHost.Document, true);
        // A topWithExternal of zero, the default, means the computed value is kept; any other
        // value replaces it.
        if (!topWithExternal.IsDoublesEqual(0))
        {
            u = topWithExternal;
        }

        // The vertical symbol's B dimension is the second FrameInfo argument; the lengths and
        // pitches of the segments are added to this object later by FillFrameInfoTop.
        result.MathModel = new FrameInfo(u, verticalSymbol.B, false);
        result.MathModel.DisableDLRCalculation = IsDlrCalculationDisabled(_frame);
        // Pitches of left segments are measured from LeftToRight and those of right segments from
        // its reverse, so both sides measure from the outer end.
        result.MathModel.Left = DatumPlane.LeftToRight;
        result.MathModel.Right = DatumPlane.LeftToRight.Negate();
        result.MathModel.Center = tmpFrameCenter;
        // Fills the math model lists and returns the cut segments, left ones first and then right
        // ones in the order they were found.
        List<TopProfileSegment> topSegments = this.FillFrameInfoTop(profileModel.TopCurves, result.MathModel,
            topPlateSymbol.Symbol);

        // Uncut curves are not split at the center: each becomes a segment with counter 0 on the
        // Left side and is pushed onto the datum plane.
        result.UnCutSegmentGroup.Segments = [];
        foreach (Curve curveUncut in profileModel.TopCurvesUnCut)
        {
            TopProfileSegment segment =
                new(curveUncut, 0, FrameSide.Left, topPlateSymbol.Symbol);
            segment.ProfileCurve.SetCurve(DatumPlane.PushCurveOnPlane(segment.ProfileCurve.GetCurve(), false));
            result.UnCutSegmentGroup.Segments.Add(segment);
        }

        // Sloped face info is set on the cut segments before their curves are pushed onto the
        // plane in the loop below.
        SetSegmentSlopedFaceInfo(topSegments);
        SetSegmentSlopedFaceInfo(result.UnCutSegmentGroup.Segments);
        foreach (var topSegment in topSegments)
        {
            // Null entries are skipped; a segment whose side is neither Left nor Right is dropped
            // from both groups.
            if (topSegment == null) continue;
            {
                topSegment.ProfileCurve.SetCurve(DatumPlane.PushCurveOnPlane(topSegment.ProfileCurve.GetCurve(), false));
                if (topSegment.Side == FrameSide.Left)
                {
                    result.LeftSegmentGroup.Segments.Add(topSegment);
                }
                else
                {
                    if (topSegment.Side == FrameSide.Right)
                    {
                        result.RightSegmentGroup.Segments.Add(topSegment);
                    }
                }
            }
        }

        // Relies on the left and right groups holding their segments in the same order as L_L and
        // L_R, which holds because FillFrameInfoTop adds a segment and its list entries together.
        result.ProfileNodes = this.SetTopProfileSegmentGroupParametersGetNodes(result.LeftSegmentGroup,
            result.RightSegmentGroup, result.MathModel, DatumPlane.BottomToTop);
        // The attached-wall slope shift only applies when the parent host is a Wall and the center
        // split is on, and it uses the exterior or interior setting chosen by the wall's function.
        if (DatumPlane.FrameHost.ParentHost is Wall && UseCenterAnSplitToLeftRightSegmnetGroups)
            FillSlopeForAttachedTopWall(DatumPlane.FrameHost.ParentHost as Wall, result.LeftSegmentGroup,
                result.RightSegmentGroup, u,
                _frame.CommonWallFrameInfo.ToolsSettings.ReactIfFrameHostTopIsAttachedExteriorWall,
                _frame.CommonWallFrameInfo.ToolsSettings.ReactIfFrameHostTopIsAttachedInteriorWall);

        var uncutProfile = result.UnCutSegmentGroup;
        var leftProfile = result.LeftSegmentGroup;
        var rightProfile = result.RightSegmentGroup;
        // Tells FillUncutInfo whether the profile must be recalculated because of different sloped
        // horizontal offsets or a bottom or top rotation by slope.
        var isRecalculationRequired =
            WallFramingManager.IsProfileRecalculationRequiredBecauseOfDifferentSlopedHorOffsetsOrBottomTopRotateBySlope(
                profileModel, _frame);
        FillUncutInfo(DatumPlane.FrameHost.Document, _frame.FrameOpenings, uncutProfile.Segments, leftProfile.Segments,
            rightProfile.Segments, result.ProfileNodes,
            _frame.CommonWallFrameInfo.ToolsSettings.PrioritizeTopBottomCutSegmentsCorrectBugResolutionWhenHasDifferentHorSlopedOffset,
            isRecalculationRequired);

        // Runs last so face planes are taken from the final segment curves, after any vertical
        // shift from the slope step.
        new TopProfileSegmentsFacePlaneFiller(_frame).Fill(result);

        return result;
    }


    /// <summary>
    /// True when the frame's CalculateDL tool setting is off.
    /// </summary>
    public static bool IsDlrCalculationDisabled(TotalFrame totalWallFrame)
    {
        return !totalWallFrame.CommonWallFrameInfo.ToolsSettings.CalculateDL;
    }


    /// <summary>
    /// Splits the top curves into left and right segments, adding each segment's length and pitches
    /// to topFrame as it goes. If an exception is thrown, the segments collected so far are
    /// returned.
    /// </summary>
    private List<TopProfileSegment> FillFrameInfoTop(List<Curve> topCurves, FrameInfo topFrame,
        FamilySymbol framingSymbol)
    {
        List<TopProfileSegment> result = [];
        try
        {
            List<Curve> centerCurves = [];
            // With the center split off, clearing ProfileTopCenterPoint makes the center-point
            // test in both fill methods always false.
            if (UseCenterAnSplitToLeftRightSegmnetGroups)
            {
                centerCurves = GeCenterCurves(topCurves);
            }
            else
            {
                ProfileTopCenterPoint = null;
            }

            // With the center split on but no center curve found, nothing is filled and the list
            // stays empty.
            if ((UseCenterAnSplitToLeftRightSegmnetGroups && centerCurves.Count >= 1) ||
                !UseCenterAnSplitToLeftRightSegmnetGroups)
            {
                int inversedStartCounter;
                // The left pass walks forward from index 0 and stops just after the center curve.
                // Example: with three curves and the center point inside the middle one, it adds
                // curves 0 and 1 as left segments, sets inversedStartCounter to 1 and returns 2.
                int i = FillTopLeftFrameInfo(topCurves, centerCurves, ref result, out inversedStartCounter, 0,
                    topFrame, ProfileTopCenterPoint, framingSymbol);
                // The right pass walks backward from the last curve down to the index the left
                // pass returned. In the three-curve example it adds only curve 2, with counter 1.
                // If the left pass returned 0, it walks the whole list again.
                FillTopRightFrameInfo(topCurves, centerCurves, ref result, out _, i, topFrame,
                    ProfileTopCenterPoint, framingSymbol,
                    true, inversedStartCounter);
            }
        }
        catch
        {
        }

        return result;
    }

    /// <summary>
    /// Finds the curves that meet the profile's top center point, trying three rules in turn and
    /// using a later rule only when the earlier ones find nothing. An empty top curve list makes
    /// First throw, which is caught, and an empty list is returned.
    /// </summary>
    private List<Curve> GeCenterCurves(List<Curve> topCurves)
    {
        List<Curve> centerCurves = new();
        try
        {
            // First rule: every curve with an end point at the center is taken. A curve passing
            // through the center also counts, but the search stops at it, so only the end-point
            // matches before it are kept with it.
            foreach (Curve curve in topCurves)
            {
                if (CurveUtils.GetEndPoint(curve, 0).IsAlmostEqualTo(ProfileTopCenterPoint) ||
                    CurveUtils.GetEndPoint(curve, 1).IsAlmostEqualTo(ProfileTopCenterPoint))
                {
                    centerCurves.Add(curve);
                }
                else if (curve.GetPointProjected(ProfileTopCenterPoint).IsAlmostEqualTo(ProfileTopCenterPoint))
                {
                    centerCurves.Add(curve);
                    break;
                }
            }

            if (centerCurves.Count == 0)
            {
                try
                {
                    // Second rule: the same test, but the end points and the projected point are
                    // first projected onto the frame plane, which matches curves lying off that
                    // plane.
                    foreach (Curve projectedCurveOnPlane in topCurves)
                    {
                        if (ProjectionUtils.PointProjectionOnPlane(DatumPlane.FramePlane,
                                    CurveUtils.GetEndPoint(projectedCurveOnPlane, 0)).IsAlmostEqualTo(ProfileTopCenterPoint)
                            || ProjectionUtils.PointProjectionOnPlane(DatumPlane.FramePlane,
                                CurveUtils.GetEndPoint(projectedCurveOnPlane, 1)).IsAlmostEqualTo(ProfileTopCenterPoint)
                           )
                        {
                            centerCurves.Add(projectedCurveOnPlane);
                        }
                        else if (ProjectionUtils.PointProjectionOnPlane(DatumPlane.FramePlane,
                                     projectedCurveOnPlane.GetPointProjected(ProfileTopCenterPoint)).IsAlmostEqualTo(
                                     ProfileTopCenterPoint))
                        {
                            centerCurves.Add(projectedCurveOnPlane);
                            break;
                        }
                    }
                }
                catch
                {
                }
            }

            if (centerCurves.Count == 0)
            {
                // Last rule: the single curve whose nearer end point is closest to the center
                // point. Each Select wraps the previous anonymous object, which is why the curve
                // is reached through a.a.a.a.a.
                var tmpOrdered = topCurves.Select(curve =>
                        new { curve, pk0 = CurveUtils.GetEndPoint(curve, 0) })
                    .Select(a => new { a, pk1 = CurveUtils.GetEndPoint(a.curve, 1) })
                    .Select(a => new { a, distance1 = ProfileTopCenterPoint.DistanceTo(a.a.pk0) })
                    .Select(a => new { a, distance2 = ProfileTopCenterPoint.DistanceTo(a.a.pk1) })
                    .Select(a => new { a, minDistance = Math.Min(a.a.distance1, a.distance2) })
                    .OrderBy(a => a.minDistance)
                    .Select(a => a.a.a.a.a.curve)
                    ;

                centerCurves.Add(tmpOrdered.First());
            }
        }
        catch
        {
        }

        return centerCurves;
    }

    /// <summary>
    /// Adds left segments and their L_L, PitchL and PitchLonZplane entries to TopFrame, one per
    /// curve visited, with startCounter numbering the segments. It returns the index just past the
    /// curve where the walk stopped. A walk that runs to its end, or an exception, returns 0.
    /// </summary>
    public int FillTopLeftFrameInfo(List<Curve> topCurves,
        List<Curve> centerCurves,
        ref List<TopProfileSegment> result, out int inversedStartCounter,
        int indexToStartFrom, FrameInfo TopFrame, XYZ centerPointOfSegments, FamilySymbol framingSymbol,
        bool inversed = false, int startCounter = 0)
    {
        inversedStartCounter = 0;
        int result2 = 0;
        try
        {
            var vertical = XYZ.BasisZ;

            if (!inversed)
            {
                for (int i = indexToStartFrom; i < topCurves.Count; i++)
                {
                    var currentCurve = topCurves[i];
                    // A curve passing through the center point is the last left segment. This test
                    // is only made when a center point exists and exactly one center curve was
                    // found, and it sets inversedStartCounter to 1.
                    if (centerPointOfSegments != null
                        && currentCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(
                            centerPointOfSegments)
                        && centerCurves.Count == 1)
                    {
                        TopFrame.L_L.Add(currentCurve.ApproximateLength);
                        // PitchL is the angle from the left direction around the datum plane
                        // normal; PitchLonZplane is the same angle taken around the Z axis.
                        TopFrame.PitchL.Add(
                            TopFrame.Left.AngleOnPlaneTo(currentCurve.GetVectorOfCurve(), DatumPlane.Normal));
                        TopFrame.PitchLonZplane.Add(
                            TopFrame.Left.AngleOnPlaneTo(currentCurve.GetVectorOfCurve(), vertical));

                        LeftTopProfileSegment topProfileSegment = new LeftTopProfileSegment(currentCurve, startCounter++,
                            framingSymbol, FrameSide.Left);
                        result.Add(topProfileSegment);
                        inversedStartCounter = 1;
                        return ++i;
                    }
                
                    var curveVector = currentCurve.GetVectorOfCurve();
                    var pitchLDegree = TopFrame.Left.AngleOnPlaneTo(curveVector, DatumPlane.Normal);
                    TopFrame.PitchL.Add(pitchLDegree);
                    TopFrame.PitchLonZplane.Add(TopFrame.Left.AngleOnPlaneTo(curveVector, vertical));
                    TopFrame.L_L.Add(currentCurve.ApproximateLength);

                    LeftTopProfileSegment topProfileSegmentDuplicate = new LeftTopProfileSegment(currentCurve, startCounter++,
                        framingSymbol, FrameSide.Left);
                    result.Add(topProfileSegmentDuplicate);


                    // Only the forward walk stops at a curve that IsCurvesEqual matches against
                    // the center curves; that curve stays in the left run.
                    if (inversed == false)
                    {
                        if (currentCurve.IsCurvesEqual(centerCurves))
                        {
                            return ++i;
                        }
                    }
                }
            }
            else
            {
                // Backward walk from the last curve down to indexToStartFrom; curves are taken
                // from the outer end toward the start index.
                for (int i = topCurves.Count - 1; i >= indexToStartFrom; i--)
                {
                    var currentCurve = topCurves[i];
                    if (centerPointOfSegments != null
                        && currentCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(
                            centerPointOfSegments)
                        && centerCurves.Count == 1)
                    {
                        TopFrame.L_L.Add(currentCurve.ApproximateLength);
                        TopFrame.PitchL.Add(
                            TopFrame.Left.AngleOnPlaneTo(currentCurve.GetVectorOfCurve(), DatumPlane.Normal));
                        TopFrame.PitchLonZplane.Add(
                            TopFrame.Left.AngleOnPlaneTo(currentCurve.GetVectorOfCurve(), vertical));

                        LeftTopProfileSegment topProfileSegment = new LeftTopProfileSegment(currentCurve, startCounter++,
                            framingSymbol, FrameSide.Left);
                        result.Add(topProfileSegment);
                        inversedStartCounter = 1;
                        return ++i;
                    }

                    var vectorOfCurve = currentCurve.GetVectorOfCurve();
                    // The curve vector is reversed on this backward walk, so the pitch is measured
                    // along the direction of travel.
                    if (inversed == true)
                    {
                        vectorOfCurve = vectorOfCurve.Negate();
                    }

                    var pitchLDegree = TopFrame.Left.AngleOnPlaneTo(vectorOfCurve, DatumPlane.Normal);
                    TopFrame.PitchL.Add(pitchLDegree);
                    TopFrame.PitchLonZplane.Add(TopFrame.Left.AngleOnPlaneTo(vectorOfCurve, vertical));
                    TopFrame.L_L.Add(currentCurve.ApproximateLength);

                    LeftTopProfileSegment topProfileSegmentDuplicate = new LeftTopProfileSegment(currentCurve,
                        startCounter++, framingSymbol, FrameSide.Left);
                    result.Add(topProfileSegmentDuplicate);
                    
                }
            }
        }
        catch
        {
        }

        return result2;
    }

    /// <summary>
    /// Mirror of FillTopLeftFrameInfo that fills L_R, PitchR and PitchRonZplane from the Right
    /// direction and creates right segments. FillFrameInfoTop only calls it with inversed set to
    /// true.
    /// </summary>
    public int FillTopRightFrameInfo(List<Curve> topCurves,
        List<Curve> centerCurves,
        ref List<TopProfileSegment> result, out int inversedStartCounter,
        int indexToStartFrom, FrameInfo TopFrame, XYZ centerPointOfSegments,
        FamilySymbol framingSymbol,
        bool inversed = false, int startCounter = 0)
    {
        inversedStartCounter = 0;
        int result2 = 0;
        try
        {
            var vertical = XYZ.BasisZ;

            if (!inversed)
            {
                for (int i = indexToStartFrom; i < topCurves.Count; i++)
                {
                    var currentCurve = topCurves[i];
                    // Same center test as the left pass, only made when a center point exists and
                    // exactly one center curve was found. It ends the right run with the curve
                    // that contains the center point.
                    if (centerPointOfSegments != null
                        && currentCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(
                            centerPointOfSegments)
                        && centerCurves.Count == 1)
                    {
                        TopFrame.L_R.Add(currentCurve.ApproximateLength);
                        TopFrame.PitchR.Add(
                            TopFrame.Right.AngleOnPlaneTo(currentCurve.GetVectorOfCurve(), DatumPlane.Normal));
                        TopFrame.PitchRonZplane.Add(
                            TopFrame.Right.AngleOnPlaneTo(currentCurve.GetVectorOfCurve(), vertical));

                        RightTopProfileSegment topProfileSegment = new RightTopProfileSegment(currentCurve,
                            startCounter++,
                            framingSymbol, FrameSide.Right);
                        result.Add(topProfileSegment);

                        inversedStartCounter = 1;
                        return ++i;
                    }


                    var vectorOfCurve = currentCurve.GetVectorOfCurve();
                    var pitchRDegree = TopFrame.Right.AngleOnPlaneTo(vectorOfCurve, DatumPlane.Normal);
                    TopFrame.PitchR.Add(pitchRDegree);
                    TopFrame.PitchRonZplane.Add(TopFrame.Right.AngleOnPlaneTo(vectorOfCurve, vertical));
                    var length = currentCurve.ApproximateLength;
                    TopFrame.L_R.Add(length);
                    RightTopProfileSegment topProfileSegmentDuplicate = new RightTopProfileSegment(currentCurve,
                        startCounter++,
                        framingSymbol, FrameSide.Right);
                    result.Add(topProfileSegmentDuplicate);

                    // Only the forward walk stops at a curve that matches the center curves.
                    if (inversed == false)
                    {
                        if (currentCurve.IsCurvesEqual(centerCurves))
                        {
                            return ++i;
                        }
                    }
                }
            }
            else
            {
                // Backward walk used by FillFrameInfoTop. It starts at the last curve, so right
                // segments are numbered from the outer right end toward the center.
                for (int i = topCurves.Count - 1; i >= indexToStartFrom; i--)
                {
                    var currentCurve = topCurves[i];
                    if (centerPointOfSegments != null
                        && currentCurve.GetPointProjected(centerPointOfSegments).IsAlmostEqualTo(
                            centerPointOfSegments)
                        && centerCurves.Count == 1)
                    {
                        TopFrame.L_R.Add(currentCurve.ApproximateLength);
                        TopFrame.PitchR.Add(
                            TopFrame.Right.AngleOnPlaneTo(currentCurve.GetVectorOfCurve(), DatumPlane.Normal));
                        TopFrame.PitchRonZplane.Add(TopFrame.Right.AngleOnPlaneTo(currentCurve.GetVectorOfCurve(),
                            vertical));

                        RightTopProfileSegment topProfileSegment = new RightTopProfileSegment(currentCurve,
                            startCounter++,
                            framingSymbol, FrameSide.Right);
                        result.Add(topProfileSegment);

                        inversedStartCounter = 1;
                        return ++i;
                    }

                    var vectorOfCurve = currentCurve.GetVectorOfCurve();
                    // The curve vector is reversed here because the walk runs against the list
                    // order.
                    if (inversed == true)
                    {
                        vectorOfCurve = vectorOfCurve.Negate();
                    }

                    var pitchRDegree = TopFrame.Right.AngleOnPlaneTo(vectorOfCurve, DatumPlane.Normal);
                    TopFrame.PitchR.Add(pitchRDegree);
                    TopFrame.PitchRonZplane.Add(TopFrame.Right.AngleOnPlaneTo(vectorOfCurve, vertical));
                    var length = currentCurve.ApproximateLength;
                    TopFrame.L_R.Add(length);
                    RightTopProfileSegment topProfileSegmentDuplicate = new RightTopProfileSegment(currentCurve,
                        startCounter++,
                        framingSymbol, FrameSide.Right);
                    result.Add(topProfileSegmentDuplicate);
                }
            }
        }
        catch
        {
        }

        return result2;
    }

    /// <summary>
    /// Creates one node per segment, copies lengths, drops and pitches from TopFrame onto the
    /// segments by index, and links segments and nodes by UID. It then marks nodes where a
    /// neighbouring segment is perpendicular and passes the nodes to FilterOut90DegreeNodes. DL,
    /// HalfPitchForVerticalL, L_L_Drop and their right-side lists must have at least as many
    /// entries as L_L and L_R.
    /// </summary>
    private List<TopProfileNode> SetTopProfileSegmentGroupParametersGetNodes(
        LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup,
        RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup, FrameInfo TopFrame,
        XYZ frameBottomToTopDirection)
    {
        List<TopProfileNode> topProfileNodes = new();


        // Filling TOP Left SEGMENT GROUP
        for (int i = 0; i < TopFrame.L_L.Count; i++)
        {
            // Left node i sits at the right end of left segment i. The links form the chain seg0,
            // node0, seg1, node1 and so on, and the last left node, nearest the center, has no
            // right segment.
            TopLeftProfileNode topProfileNode = new(TopFrame.DL[i], i);
            topProfileNode.HalfPitchForVertical = TopFrame.HalfPitchForVerticalL[i];
            topProfileNodes.Add(topProfileNode);
            topLeftSegmentGroup.Segments[i].RightNodeUID = topProfileNode.UID;
            topProfileNode.LeftSegmentUID = topLeftSegmentGroup.Segments[i].UID;
            if (i != 0)
            {
                topLeftSegmentGroup.Segments[i].LeftNodeUID = topProfileNodes[i - 1].UID;
            }

            if (i + 1 != TopFrame.L_L.Count)
            {
                topProfileNode.RightSegmentUID = topLeftSegmentGroup.Segments[i + 1].UID;
            }

            topLeftSegmentGroup.Segments[i].Length = TopFrame.L_L[i];
            topLeftSegmentGroup.Segments[i].Number = i;
            topLeftSegmentGroup.Segments[i].LengthDrop = TopFrame.L_L_Drop[i];
            topLeftSegmentGroup.Segments[i].Pitch = TopFrame.PitchL[i];
            topLeftSegmentGroup.Segments[i].PitchOnZPlane = TopFrame.PitchLonZplane[i];

            // A pitch equal to a full turn of 2π is stored as 0, so it reads as level.
            if (topLeftSegmentGroup.Segments[i].Pitch.IsDoublesEqual(Math.PI * 2))
            {
                topLeftSegmentGroup.Segments[i].Pitch = 0;
            }

            topProfileNode.NeedsVerticalStud = TopFrame.IsPerpendicular(TopFrame.PitchL[i]);
        }

        // Right nodes are appended after the left ones, so right node i is at index countLeft + i
        // in the combined list.
        int countLeft = topProfileNodes.Count;

        // Filling TOP Right SEGMENT GROUP
        for (int i = 0; i < TopFrame.L_R.Count; i++)
        {
            // Right segments run from the outer right end inward. Right node i sits at the left
            // end of right segment i, and the last right node, nearest the center, has no left
            // segment.
            TopRightProfileNode topProfileNode = new(TopFrame.DR[i], i);
            topProfileNode.HalfPitchForVertical = TopFrame.HalfPitchForVerticalR[i];
            topProfileNodes.Add(topProfileNode);
            topRightSegmentGroup.Segments[i].LeftNodeUID = topProfileNode.UID;
            topProfileNode.RightSegmentUID = topRightSegmentGroup.Segments[i].UID;

            if (i != 0)
            {
                topRightSegmentGroup.Segments[i].RightNodeUID = topProfileNodes[countLeft + (i - 1)].UID;
            }

            if (i + 1 != TopFrame.L_R.Count)
            {
                topProfileNode.LeftSegmentUID = topRightSegmentGroup.Segments[i + 1].UID;
            }

            topRightSegmentGroup.Segments[i].Length = TopFrame.L_R[i];
            topRightSegmentGroup.Segments[i].Number = i;
            topRightSegmentGroup.Segments[i].LengthDrop = TopFrame.L_R_Drop[i];
            topRightSegmentGroup.Segments[i].Pitch = TopFrame.PitchR[i];
            topRightSegmentGroup.Segments[i].PitchOnZPlane = TopFrame.PitchRonZplane[i];

            if (topRightSegmentGroup.Segments[i].Pitch.IsDoublesEqual(Math.PI * 2))
            {
                topRightSegmentGroup.Segments[i].Pitch = 0;
            }

            topProfileNode.NeedsVerticalStud = TopFrame.IsPerpendicular(TopFrame.PitchR[i]);
        }

        try
        {
            for (int i = 0; i < topProfileNodes.Count; i++)
            {
                bool isAngle90 = false;
                bool frameIsInverted = false;

                TopProfileNode tpNode = topProfileNodes[i];
                TopProfileSegment leftTopProfileSegment =
                    ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, tpNode.LeftSegmentUID);
                TopProfileSegment rightTopProfileSegment =
                    ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, tpNode.RightSegmentUID);
                // The node nearest the center on the left has no right segment. It borrows the
                // right segment of the first node without a left segment, which is the innermost
                // right node, so both sides of the center are checked.
                if (rightTopProfileSegment == null && string.IsNullOrWhiteSpace(tpNode.RightSegmentUID))
                {
                    var firstNode =
                        topProfileNodes.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.LeftSegmentUID));
                    if (firstNode != null)
                    {
                        rightTopProfileSegment =
                            ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, firstNode.RightSegmentUID);
                    }
                }

                // The same bridge the other way: a node with no left segment borrows the left
                // segment of the first node that has no right segment.
                if (leftTopProfileSegment == null && string.IsNullOrWhiteSpace(tpNode.LeftSegmentUID))
                {
                    var firstNode =
                        topProfileNodes.FirstOrDefault(x => string.IsNullOrWhiteSpace(x.RightSegmentUID));
                    if (firstNode != null)
                    {
                        leftTopProfileSegment =
                            ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, firstNode.LeftSegmentUID);
                    }
                }


                if (leftTopProfileSegment != null && rightTopProfileSegment != null)
                {
                    // When the left segment's real pitch is perpendicular, the node gets
                    // perpendicular info. The left segment must stay unshortened unless
                    // MitterByParameters.IsAngle90 reports a 90 degree angle.
                    if (ProfileSegment.CurrentPitchIsPerpendicular(
                            leftTopProfileSegment.GetRealPitch(frameIsInverted, frameBottomToTopDirection)))
                    {
                        if (MitterByParameters.IsAngle90(
                                leftTopProfileSegment.GetRealPitch(frameIsInverted, frameBottomToTopDirection),
                                isAngle90))
                        {
                            tpNode.PerpendicularInfo = new PerpendicularSegmentsProfileNodeData
                            {
                                LeftSegmentMustRemainUnshorthened = false
                            };
                        }
                        else
                        {
                            tpNode.PerpendicularInfo = new PerpendicularSegmentsProfileNodeData
                            {
                                LeftSegmentMustRemainUnshorthened = true
                            };
                        }

                        tpNode.PerpendicularInfo.LeftSegmentIsPerpendicular = true;
                    }

                    // The same check for the right segment. It sets RightSegmentIsPerpendicular on
                    // the info created in this branch.
                    if (ProfileSegment.CurrentPitchIsPerpendicular(
                            rightTopProfileSegment.GetRealPitch(frameIsInverted, frameBottomToTopDirection)))
                    {
                        if (MitterByParameters.IsAngle90(
                                rightTopProfileSegment.GetRealPitch(frameIsInverted, frameBottomToTopDirection),
                                isAngle90))
                        {
                            tpNode.PerpendicularInfo = new PerpendicularSegmentsProfileNodeData
                            {
                                LeftSegmentMustRemainUnshorthened = false
                            };
                        }
                        else
                        {
                            tpNode.PerpendicularInfo = new PerpendicularSegmentsProfileNodeData
                            {
                                LeftSegmentMustRemainUnshorthened = true
                            };
                        }

                        tpNode.PerpendicularInfo.RightSegmentIsPerpendicular = true;
                    }
                }
            }
        }
        catch
        {
        }


        return FilterOut90DegreeNodes(topProfileNodes, topLeftSegmentGroup, topRightSegmentGroup, frameBottomToTopDirection);
    }

    /// <summary>
    /// Flags nodes as deleted, working on the nodes sorted from left to right, and returns the list
    /// it was given. Nothing is flagged when there is at most one node.
    /// </summary>
    private static List<TopProfileNode> FilterOut90DegreeNodes(List<TopProfileNode> topProfileNodes, LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup,
        XYZ frameBottomToTopDirection)
    {
        try
        {
            var sortedFromLeftToRight = topProfileNodes.SortFromLeftToRight();
            if (sortedFromLeftToRight.Count > 1)
            {
                for (var i = 0; i < sortedFromLeftToRight.Count - 1; i++)
                {
                    // Neighbouring nodes are compared by their points. A node whose point cannot
                    // be found gives null, and that pair is skipped.
                    var firstPoint = GetBottomProfileNodePoint(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight, i);
                    var nextPoint = GetBottomProfileNodePoint(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight, i + 1);

                    if (firstPoint != null && nextPoint != null)
                    {
                        var bottomVector = firstPoint.GetVector(nextPoint);
                        // When the step between two neighbouring node points runs along the
                        // frame's bottom-to-top direction, the lower node of the pair is flagged.
                        // That is the first node when the step points up and the next node when it
                        // points down.
                        if (bottomVector.IsVectorsEqualAnySide(frameBottomToTopDirection))
                        {
                            if (bottomVector.IsVectorsEqual(frameBottomToTopDirection))
                            {
                                sortedFromLeftToRight[i].Deleted = true;
                            }
                            else
                            {
                                sortedFromLeftToRight[i + 1].Deleted = true;
                            }
                        }
                        else if (bottomVector.IsVectorsEqualAnySide(XYZ.Zero) && sortedFromLeftToRight[i].Deleted)
                        {
                            sortedFromLeftToRight[i + 1].Deleted = true;
                        }
                    }
                }

                // The last left node and the first right node meet at the center.
                var lastCutTopProfileNode =
                    sortedFromLeftToRight.LastOrDefault(x => x is TopLeftProfileNode); //left...
                var firstRightCutTopProfileNode =
                    sortedFromLeftToRight.FirstOrDefault(x => x is TopRightProfileNode); //right..
                if (lastCutTopProfileNode != null && firstRightCutTopProfileNode != null)
                {
                    // The last left node is flagged in both branches; the first right node is
                    // flagged as well when either of the two was already deleted.
                    if (!lastCutTopProfileNode.Deleted && !firstRightCutTopProfileNode.Deleted)
                    {
                        lastCutTopProfileNode.Deleted = true;
                    }
                    else
                    {
                        lastCutTopProfileNode.Deleted = true;
                        firstRightCutTopProfileNode.Deleted = true;
                    }
                }

                // With no left nodes or no right nodes, the last node in sorted order is flagged
                // instead.
                if (lastCutTopProfileNode == null && sortedFromLeftToRight.Any())
                {
                    sortedFromLeftToRight.LastOrDefault().Deleted = true;
                }

                if (firstRightCutTopProfileNode == null && sortedFromLeftToRight.Any())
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
    /// A node's point is the end of its left segment or, when it has none, the start of its right
    /// segment. If neither segment is found, the exception is caught and null is returned.
    /// </summary>
    private static XYZ GetBottomProfileNodePoint(LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup, RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup,
        List<TopProfileNode> sortedFromLeftToRight, int i)
    {
        try
        {
            ProfileSegment segment = ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight[i].LeftSegmentUID);
            if (segment == null)
            {
                segment = ProfileSegmentUtils.Find(topLeftSegmentGroup, topRightSegmentGroup, sortedFromLeftToRight[i].RightSegmentUID);
                return segment.ProfileCurve.GetStartPoint();
            }
            else
            {
                return segment.ProfileCurve.GetEndPoint();
            }
        }
        catch
        {
        }

        return null;
    }

    /// <summary>
    /// Only runs when the wall's top is attached. The wall function is read from the wall type,
    /// falling back to 1 when it cannot be read. A missing top face list or core layer info skips
    /// the whole step.
    /// </summary>
    private void FillSlopeForAttachedTopWall(Wall wall, LeftProfileSegmentGroup<TopProfileSegment> topLeftSegmentGroup,
        RightProfileSegmentGroup<TopProfileSegment> topRightSegmentGroup, double topB, bool rotateTopPlateWhenExterior,
        bool rotateTopPlateWhenInterior)
    {
        try
        {
            if (wall.GetParameterValueAsBooleanNotNullable(BuiltInParameter.WALL_TOP_IS_ATTACHED))
            {
                var wallFunction = (WallFunction)wall.WallType.GetParameterValueAsInteger(
                    BuiltInParameter.FUNCTION_PARAM, 1);
                var topPlanarFaces = wall.GetTopFaces();
                if (topPlanarFaces != null && _coreLayerInfo != null)
                {
                    if (topLeftSegmentGroup != null)
                        FillSlopeForSegmentGroup(wall, topB, _coreLayerInfo, topPlanarFaces, topLeftSegmentGroup, wallFunction, rotateTopPlateWhenExterior, rotateTopPlateWhenInterior);
                    if (topRightSegmentGroup != null)
                        FillSlopeForSegmentGroup(wall, topB, _coreLayerInfo, topPlanarFaces, topRightSegmentGroup, wallFunction, rotateTopPlateWhenExterior, rotateTopPlateWhenInterior);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// For each segment, finds the wall top face above the segment's midpoint, derives its slope
    /// across the wall, stores it as RoofSlope and moves the segment vertically by the matching
    /// rise. Segments with no face found are left as they are.
    /// </summary>
    private void FillSlopeForSegmentGroup<T>(Wall wall, double topB, CompoundStructureLayerInfo coreLayerInfo, List<PlanarFace> topPlanarFaces, ProfileSegmentGroup<T> segmentGroup, WallFunction wallFunction, bool rotateTopPlateWhenExterior, bool rotateTopPlateWhenInterior) where T : ProfileSegment
    {
        try
        {
            for (var i = 0; i < segmentGroup.Segments.Count; i++)
            {
                var line = segmentGroup.Segments[i].ProfileCurve.GetLine();
                // The test point is dropped one internal unit below the midpoint, and an unbounded
                // vertical line is run through it so that faces above and below both count.
                XYZ middlePointClose = line.GetMiddlePointOfCurve() + XYZ.BasisZ.Negate()*1;
                var tstLine = LineUtils.NewLineUnbound(middlePointClose, XYZ.BasisZ);
                var existingFace = topPlanarFaces.Find(x => x.Intersect(tstLine) == SetComparisonResult.Overlap);
                if (existingFace != null && existingFace is PlanarFace)
                {
                    var pface = existingFace as PlanarFace;

                    var wallNormal = wall.GetWallNormal(false);

                    // Slope of the face across the wall thickness: the angle between the wall
                    // normal and the face normal minus π/2. A flat top has its normal at π/2 to
                    // the wall normal, which gives 0, and a face tilted 30 degrees gives π/3 or
                    // 2π/3, which gives 30 degrees.
                    var pitch3 = wallNormal.GetMinAngle(pface.FaceNormal) - Math.PI / 2;

                    pitch3 = Math.Abs(pitch3);
                    var is180 = false;
                    if (!pitch3.IsZero())
                    {
                        var wallNormal2 = wall.GetWallNormal(false);
                        // The slope is negated when the face normal points toward the wall's
                        // reverse normal side; is180 records this and also chooses the offset used
                        // when not rotating.
                        is180 = pface.FaceNormal.IsVectorPointingToSide(wallNormal2.Negate(), 0);
                        if (is180)
                        {
                            pitch3 = -pitch3;
                        }
                    }

                        // y is the distance from the core layer to the rise reference; for a Part
                        // host it starts at 0.
                        var y = coreLayerInfo.DistanceFromExternalToCenter;
                        if (_frameHost.IsPart())
                        {
                            y = 0;
                        }

                        var d = 0.0;
                        // Interior walls use the interior setting; walls of any other function use
                        // the exterior setting.
                        bool shouldRotate = ((wallFunction == WallFunction.Interior && rotateTopPlateWhenInterior) ||
                                             (wallFunction != WallFunction.Interior && rotateTopPlateWhenExterior));
                        if (shouldRotate)
                        {
                            try
                            {
                                // When rotating, the rise is measured at the core center. Example:
                                // with y of 0.2, a core width of 0.3 and a 30 degree slope, y
                                // becomes 0.35 and d is 0.35 × tan 30°, about 0.202.
                                y += coreLayerInfo.Layer.Width / 2;
                                d = y * Math.Tan(pitch3);
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // Without rotation, a slope that falls the other way is measured
                            // across the whole core width; otherwise y alone is used.
                            if (is180)
                            {
                                y += coreLayerInfo.Layer.Width;
                                d = y * Math.Tan(pitch3);
                            }
                            else
                            {
                                d = y * Math.Tan(pitch3);
                            }
                        }

                        // RoofSlope keeps the pitch only when the plate is rotated; otherwise the
                        // segment is only moved and its slope is 0.
                        segmentGroup.Segments[i].RoofSlope = pitch3;
                        if (!shouldRotate)
                        {
                            segmentGroup.Segments[i].RoofSlope = 0.0;
                        }

                        // The line is moved straight up or down by d, which is negative when the
                        // pitch is negative.
                        segmentGroup.Segments[i].ProfileCurve.SetCurve(line.MoveLine(new XYZ(0, 0, d)));
                    }
                }
            }
        catch
        {
        }
    }
}
