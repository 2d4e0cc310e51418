/*
 * Recomputes the upper or lower outline of a framed wall profile when the sloped offsets differ
 * from the plain offsets. Each slanted, unprotected curve in the given list is shifted sideways
 * within the datum plane by an amount that GetDelta derives from the frame's offsets and the
 * curve's angle. The neighbouring curves are then re-joined using a connection map recorded before
 * any move, and finally the outermost left and right side curves of the host profile are cut or
 * stretched to meet the shifted ends. Every list touched is copied on entry and put back if any
 * step throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Geometry;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing
{
    /// <summary>
    /// Holds only the framing manager, whose datum plane directions and frame offsets drive every
    /// shift it computes.
    /// </summary>
    public class FrameProfileRecalulatorDifferentSlopedOffsets
    {
        /// <summary>
        /// Supplies DatumPlane (the LeftToRight, BottomToTop and Normal directions) and Frame (the
        /// offset values) used by all instance methods.
        /// </summary>
        private readonly WallFramingManager _framingManager;

        public FrameProfileRecalulatorDifferentSlopedOffsets(WallFramingManager framingManager)
        {
            _framingManager = framingManager;
        }

        /// <summary>
        /// Moves each non-horizontal outline edge perpendicular to itself by its offset, then
        /// re-closes the chain. Protected side cut-out edges are left untouched. Any exception
        /// puts the curves back as they were on entry, so the caller goes on with the unmoved
        /// outline rather than a partly moved one.
        /// </summary>
        public void FixHackProfileCurveModelInner(TotalFrame totalWallFrame,
            MideLia.Geometry.DataClasses.ProfileCurveModel frameHostProfileCurveModel,
            List<Curve> topCurves, double deltaForSloped, bool top, bool rotateBySlope = true,
            bool fixLefRightSideOfProfile = true)
        {
            // Distinct compares list references, so when topCurves is the same list as TopCurves
            // it is snapshotted and restored once; null lists are skipped. Each snapshot copies
            // the list of curve references so that in-place edits to the original list can be
            // undone.
            var curvesOnEntry = new[]
                {
                    topCurves, frameHostProfileCurveModel.TopCurves, frameHostProfileCurveModel.BottomCurves,
                    frameHostProfileCurveModel.LeftSideCurves, frameHostProfileCurveModel.RightSideCurves
                }
                .Where(curves => curves != null).Distinct().Select(curves => Tuple.Create(curves, curves.ToList())).ToList();
            try
            {
                // Built before anything moves because it records which curves touched and where
                // their original ends lay; the shifted curves may no longer share endpoints.
                List<ProfileCurvesJoins> isCurveIsConnectedMatrix = GetIsCurvesIsConnectedMatrix(topCurves,
                    totalWallFrame.CommonWallFrameInfo.FrameV.LeftToRight);
                List<Curve> allProfileCurves = frameHostProfileCurveModel.GetAllCurvesInContiniousManerLikeInCurveArray();
                // Uses the whole profile chain in order, plus the first left and right side curves
                // and the upward direction, to decide which top curves belong to side cut-outs.
                SideCutOutProfileProtectorFromTopBottomPlateChanges protector = new
                    SideCutOutProfileProtectorFromTopBottomPlateChanges(allProfileCurves,
                    frameHostProfileCurveModel.LeftSideCurves?.FirstOrDefault(),
                    frameHostProfileCurveModel.RightSideCurves?.FirstOrDefault(),
                    totalWallFrame.CommonWallFrameInfo.FrameV.BottomToTop);
                for (int i = 0; i < topCurves.Count; i++)
                {
                    Curve current = topCurves[i];

                    // Protected curves keep their position but still take part in the re-joining
                    // below.
                    if (!protector.IsCurveProtectedSideCutOutCurve(current))
                    {
                        bool currentIsHorizontal = IsHorizontal(current);

                        XYZ curveVec = VectorUtils.GetVectorOfCurve(current);

                        // The cross product with the plane normal lies in the plane and is
                        // perpendicular to the curve, so its sense follows the curve's direction
                        // of travel; GetDelta's sign is applied along it.
                        XYZ direction = curveVec.CrossProduct(_framingManager.DatumPlane.Normal);
                        double delta = GetDelta(totalWallFrame, deltaForSloped, top, rotateBySlope, currentIsHorizontal,
                            curveVec);

                        // GetDelta returns deltaForSloped unchanged for horizontal curves, so this
                        // override is what keeps level and plumb curves in place whatever
                        // deltaForSloped is.
                        if (currentIsHorizontal)
                        {
                            delta = 0;
                        }

                        // The moved line replaces the entry in the caller's own list, so the
                        // caller sees the shifted outline.
                        topCurves[i] = LineUtils.MoveLine(current as Line, direction * delta) as Curve;
                    }
                }

                // Re-joins neighbours by the connection flags and original endpoint planes
                // captured before the move.
                WallFramingManager.CloseLines(topCurves, isCurveIsConnectedMatrix);

                if (fixLefRightSideOfProfile)
                {
                    FixMostLeftRightEnds(frameHostProfileCurveModel, topCurves, top);
                }
            }
            catch
            {
                // Each original list object is cleared and refilled rather than replaced, so every
                // holder of a reference to it sees the restored curves.
                foreach (var entry in curvesOnEntry)
                {
                    entry.Item1.Clear();
                    entry.Item1.AddRange(entry.Item2);
                }
            }
        }

        /// <summary>
        /// Builds one join record per curve, in order. Each record says whether the curve touches
        /// the next one, whether the previous pair touched, and holds vertical planes (normal along
        /// left-to-right) through the curve's original ends. For three curves where A meets B but B
        /// does not meet C, the result is A {next true, prev false}, B {next false, prev true}, C
        /// {next false, prev false}. One curve gives a single record with both flags false; an
        /// empty list gives an empty result.
        /// </summary>
        public static List<ProfileCurvesJoins> GetIsCurvesIsConnectedMatrix(List<Curve>
            curves, XYZ frameLeftToRightDirection)
        {
            List<ProfileCurvesJoins> outList = new List<ProfileCurvesJoins>();

            // Carries the connection result of the previous pair into the next record's previous
            // flag.
            bool isPreviuosParallel = false;

            for (int i = 0; (i < curves.Count - 1); i++)
            {
                bool isCurveIsConnected = CurveUtils.AreConnected(curves[i], curves[i + 1]);

                outList.Add(new ProfileCurvesJoins()
                {
                    IsThisAndNextConnected = isCurveIsConnected,
                    IsThisAndPreviousConnected = isPreviuosParallel,
                    OriginalStartPointVerticalPlane = Plane.CreateByNormalAndOrigin(frameLeftToRightDirection,
                        curves[i].GetEndPoint(0)),
                    OriginalEndPointVerticalPlane = Plane.CreateByNormalAndOrigin(frameLeftToRightDirection,
                        curves[i].GetEndPoint(1))
                });
                isPreviuosParallel = isCurveIsConnected;
            }

            // The last curve has no successor, so its next flag is always false; the guard avoids
            // calling Last on an empty list.
            if (curves.Any())
            {
                outList.Add(new ProfileCurvesJoins()
                {
                    IsThisAndNextConnected = false,
                    IsThisAndPreviousConnected = isPreviuosParallel,
                    OriginalStartPointVerticalPlane = Plane.CreateByNormalAndOrigin(frameLeftToRightDirection,
                        curves.Last().GetEndPoint(0)),
                    OriginalEndPointVerticalPlane = Plane.CreateByNormalAndOrigin(frameLeftToRightDirection,
                        curves.Last().GetEndPoint(1))
                });
            }

            return outList;
        }

        /// <summary>
        /// True when the curve runs along either datum direction in either sense, so both level and
        /// plumb curves count as horizontal here and only slanted curves are shifted.
        /// </summary>
        private bool IsHorizontal(Curve current)
        {
            XYZ vector = VectorUtils.GetVectorOfCurve(current);
            return VectorUtils.IsVectorsEqualAnySide(vector, _framingManager.DatumPlane.LeftToRight) ||
                   VectorUtils.IsVectorsEqualAnySide(vector, _framingManager.DatumPlane.BottomToTop);
        }

        /// <summary>
        /// Makes the outermost ends meet the shifted top curves. When a side curve exists, its
        /// infinite line is intersected with the infinite line of the first (left) or last (right)
        /// top curve. For a top outline the side curve then runs from its lower end up to that
        /// point; for a bottom outline it runs from that point up to its upper end. Without a side
        /// curve, the end top and bottom curves are closed directly against each other.
        /// </summary>
        private void FixMostLeftRightEnds(MideLia.Geometry.DataClasses.ProfileCurveModel frameHostProfileCurveModel, List<Curve> topCurves,
            bool top)
        {
            Curve leftSideCurveBase = frameHostProfileCurveModel.LeftSideCurves.LastOrDefault();
            if (leftSideCurveBase != null)
            {
                // Orienting the side curve upward makes endpoint 0 its lower end and endpoint 1
                // its upper end, which the top and bottom branches below rely on.
                if (!VectorUtils.IsVectorsEqual(VectorUtils.GetVectorOfCurve(leftSideCurveBase), _framingManager.DatumPlane.BottomToTop))
                {
                    leftSideCurveBase = CurveUtils.ReverseCurve(leftSideCurveBase);
                }

                Line leftLineExtended = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(leftSideCurveBase, 0),
                    VectorUtils.GetVectorOfCurve(leftSideCurveBase));
                Line topLineExtended = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(topCurves.FirstOrDefault(), 0),
                    VectorUtils.GetVectorOfCurve(topCurves.FirstOrDefault()));

                XYZ intersectionPoint =
                    IntersectionUtils.GetCurvesIntersectionPoint(leftLineExtended, topLineExtended);

                // When no intersection is returned, the side curve is left as it was.
                if (intersectionPoint != null)
                {
                    if (top)
                    {
                        frameHostProfileCurveModel.LeftSideCurves[frameHostProfileCurveModel.LeftSideCurves.Count - 1]
                            =
                            LineUtils.NewLineBound(CurveUtils.GetEndPoint(leftSideCurveBase, 0),
                                intersectionPoint);
                    }
                    else
                    {
                        frameHostProfileCurveModel.LeftSideCurves[frameHostProfileCurveModel.LeftSideCurves.Count - 1]
                            =
                            LineUtils.NewLineBound(intersectionPoint,
                                CurveUtils.GetEndPoint(leftSideCurveBase, 1));
                    }
                }
            }
            else
            {
                Curve topCurve = frameHostProfileCurveModel.TopCurves.FirstOrDefault();
                Curve bottomCurve = frameHostProfileCurveModel.BottomCurves.FirstOrDefault();

                if (bottomCurve != null && topCurve != null)
                {
                    // Results are written back only when both closed lines are produced; the flag
                    // pair is swapped relative to the right-end call.
                    WallFramingManager.CloseTwoLines(topCurve, bottomCurve, out var line1, out var line2, false,
                        true);

                    if (line1 != null && line2 != null)
                    {
                        frameHostProfileCurveModel.TopCurves[0] = line1;
                        frameHostProfileCurveModel.BottomCurves[0] = line2;
                    }
                }
            }

            // Mirrors the left-end handling, using the last top curve and the last right side
            // curve.
            Curve rightSideCurveBase = frameHostProfileCurveModel.RightSideCurves.LastOrDefault();

            if (rightSideCurveBase != null)
            {
                if (!VectorUtils.IsVectorsEqual(VectorUtils.GetVectorOfCurve(rightSideCurveBase), _framingManager.DatumPlane.BottomToTop))
                {
                    rightSideCurveBase = CurveUtils.ReverseCurve(rightSideCurveBase);
                }

                Line topLineExtended2 = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(rightSideCurveBase, 0),
                    VectorUtils.GetVectorOfCurve(rightSideCurveBase));
                Line topLineExtended3 = LineUtils.NewLineUnbound(CurveUtils.GetEndPoint(topCurves.LastOrDefault(), 0),
                    VectorUtils.GetVectorOfCurve(topCurves.LastOrDefault()));
                XYZ intersectionPoint2 =
                    IntersectionUtils.GetCurvesIntersectionPoint(topLineExtended2, topLineExtended3);

                if (intersectionPoint2 != null)
                {
                    if (top)
                    {
                        frameHostProfileCurveModel.RightSideCurves[frameHostProfileCurveModel.RightSideCurves.Count - 1]
                            =
                            LineUtils.NewLineBound(CurveUtils.GetEndPoint(rightSideCurveBase, 0),
                                intersectionPoint2);
                    }
                    else
                    {
                        frameHostProfileCurveModel.RightSideCurves[frameHostProfileCurveModel.RightSideCurves.Count - 1]
                            = LineUtils.NewLineBound(intersectionPoint2, CurveUtils.GetEndPoint(rightSideCurveBase, 1));
                    }
                }
            }
            else
            {
                Curve topCurve = frameHostProfileCurveModel.TopCurves.LastOrDefault();
                Curve bottomCurve = frameHostProfileCurveModel.BottomCurves.LastOrDefault();

                if (bottomCurve != null && topCurve != null)
                {
                    WallFramingManager.CloseTwoLines(topCurve, bottomCurve, out var line1, out var line2, true,
                        false);

                    if (line1 != null && line2 != null)
                    {
                        frameHostProfileCurveModel.TopCurves[frameHostProfileCurveModel.TopCurves.Count - 1] =
                            line1;
                        frameHostProfileCurveModel.BottomCurves[frameHostProfileCurveModel.BottomCurves.Count - 1] =
                            line2;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the shift distance for one curve. Horizontal curves get deltaForSloped
        /// unchanged. Without slope rotation, the frame offset is divided by the cosine of the
        /// curve's angle with the ground and the sloped offset is subtracted. With slope rotation,
        /// GetBottomOffset(false) or GetTopOffset(false) is used as is. Results for the top side
        /// are negated.
        /// </summary>
        private double GetDelta(TotalFrame totalWallFrame, double deltaForSloped, bool top, bool rotateBySlope,
            bool currentIsHorizontal, XYZ curveVec)
        {
            double delta = deltaForSloped;
            if (!rotateBySlope && !currentIsHorizontal)
            {
                if (!top)
                {
                    double bottomSlopedOffset = _framingManager.Frame.GetBottomSlopedOffset();
                    if (totalWallFrame.CommonWallFrameInfo.BottomSlopedOffsetIsNotOnFramePlane)
                    {
                        // The sloped offset gets the same cosine division only when flagged as not
                        // lying on the frame plane. Example: BottomOffset 0.5, a cosine of 0.5 and
                        // sloped offset 0.2 give 0.5/0.5 − 0.2 = 0.8 unflagged, or 1.0 − 0.4 = 0.6
                        // when flagged.
                        bottomSlopedOffset /= Math.Cos(
                            BeamCreator.GetAnglePerpendicularyWithGround(totalWallFrame.CommonWallFrameInfo.FrameV,
                                curveVec));
                    }

                    delta = _framingManager.Frame.CommonWallFrameInfo.BottomOffset / Math.Cos(
                            BeamCreator.GetAnglePerpendicularyWithGround(totalWallFrame.CommonWallFrameInfo.FrameV,
                                curveVec)) -
                        bottomSlopedOffset;
                }
                else
                {
                    double topSlopedOffset = _framingManager.Frame.GetTopSlopedOffset();
                    if (totalWallFrame.CommonWallFrameInfo.TopSlopedOffsetIsNotOnFramePlane)
                    {
                        topSlopedOffset /= Math.Cos(
                            BeamCreator.GetAnglePerpendicularyWithGround(totalWallFrame.CommonWallFrameInfo.FrameV,
                                curveVec));
                    }

                    delta =
                        _framingManager.Frame.CommonWallFrameInfo.TopOffset / Math.Cos(
                            BeamCreator.GetAnglePerpendicularyWithGround(
                                totalWallFrame.CommonWallFrameInfo.FrameV, curveVec)) - topSlopedOffset;

                    // Top shifts run opposite to bottom shifts along the same perpendicular
                    // direction.
                    delta = -delta;
                }
            }
            else if (rotateBySlope && !currentIsHorizontal)
            {
                if (!top)
                {
                    double bottomSlopedOffset = _framingManager.Frame.GetBottomSlopedOffset();
                    if (totalWallFrame.CommonWallFrameInfo.BottomSlopedOffsetIsNotOnFramePlane)
                    {
                        bottomSlopedOffset /= Math.Cos(
                            BeamCreator.GetAnglePerpendicularyWithGround(totalWallFrame.CommonWallFrameInfo.FrameV,
                                curveVec));
                    }

                    // Unlike the branch without slope rotation, the plain offset here is not
                    // divided by the cosine; only the sloped offset may be.
                    delta = _framingManager.Frame.GetBottomOffset(false) - bottomSlopedOffset;
                }
                else
                {
                    double topSlopedOffset = _framingManager.Frame.GetTopSlopedOffset();
                    if (totalWallFrame.CommonWallFrameInfo.TopSlopedOffsetIsNotOnFramePlane)
                    {
                        topSlopedOffset /= Math.Cos(
                            BeamCreator.GetAnglePerpendicularyWithGround(totalWallFrame.CommonWallFrameInfo.FrameV,
                                curveVec));
                    }

                    delta = _framingManager.Frame.GetTopOffset(false) - topSlopedOffset;

                    delta = -delta;
                }
            }

            return delta;
        }
    }
}
