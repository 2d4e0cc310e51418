/*
 * Runs an interactive trim/extend for framing members. The user first picks a boundary member,
 * then keeps picking members to extend until a pick yields nothing. Each picked member's location
 * line is moved to where it meets a plane through the boundary's line. The moved end gets new end
 * data and a slope chosen by tool (steel or wood), plate kind and frame context. Formulas for that
 * end are then recalculated and the view is regenerated before the next pick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FamilyInstancesManagement;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters.FrameElements;
using MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using MideLia.Revit.FramingExtensions4D.Classes.Settings;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public class TrimExtendFrameElementService
    {
        private readonly UIDocument _uiDoc;
        /// <summary>
        /// When true, the steel-tool branch is skipped and members are trimmed through the wood
        /// branches even in the steel tool.
        /// </summary>
        private readonly bool _alwaysTrimAsInWoodTool;

        /// <summary>
        /// The chained constructor runs first and sets _uiDoc.
        /// </summary>
        public TrimExtendFrameElementService(UIDocument uiDoc, bool alwaysTrimAsInWoodTool) : this(uiDoc)
        {
            _alwaysTrimAsInWoodTool = alwaysTrimAsInWoodTool;
        }

        /// <summary>
        /// Leaves _alwaysTrimAsInWoodTool at false, so the current tool decides the branch.
        /// </summary>
        public TrimExtendFrameElementService(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
        }

        /// <summary>
        /// Returns Succeeded only when at least one member was moved. A null boundary gives Failed,
        /// as does any exception from the prompts or trimming, even if earlier picks were already
        /// changed.
        /// </summary>
        public Result PromtToTrimExtendFrameElement()
        {
            try
            {
                var extendBoundary = GetExtendBoundary();
                if (extendBoundary != null)
                {
                    // Passed by ref into TrimExtend, which only ever sets it to true.
                    var trimmedAtLeastOneElement = false;
                    XYZ clickedPoint;
                    var elementToExpand = GetElementToExtend(out clickedPoint);
                    while (elementToExpand != null)
                    {
                        TrimExtend(elementToExpand, extendBoundary, clickedPoint, ref trimmedAtLeastOneElement);
                        elementToExpand = GetElementToExtend(out clickedPoint);
                    }

                    if (trimmedAtLeastOneElement)
                        return Result.Succeeded;
                }
            }
            catch { }
            return Result.Failed;
        }

        /// <summary>
        /// Does nothing when the extend line has no intersection with the boundary plane, or when
        /// ExtendLineToPoint returns null. atLeastOneExtended is set to true only after a move and
        /// never reset.
        /// </summary>
        public void TrimExtend(FamilyInstance extendElement, FamilyInstance extendTo, XYZ clickedPoint, ref bool atLeastOneExtended)
        {
            var extendLine = extendElement.GetLocationCurveLineAsCopy();
            var extendToLine = extendTo.GetLocationCurveLineAsCopy();
            // Frame vectors come from the host framed by the boundary member and can be null.
            var frameVectors = extendTo.GetFramedHostObjectFromStud()?.Fv;
            // Whether the member belongs to the current tool decides the frame lookup, the
            // re-pinning at the end, and whether it is cut against surrounding beams.
            var extendElementFilter = new CurveBasedFrameElementOfCurrentTool();
            var allowExtendElement = extendElementFilter.AllowElement(extendElement);
            // Roofs, and floors outside the steel tool, always use the fallback vectors below.
            if (GLOBAL_STATE.IsRoof() || (GLOBAL_STATE.IsFloor() && !GLOBAL_STATE.IsSteelTool()))
                frameVectors = null;
            if (frameVectors == null)
            {
                // Fallback vectors: Normal is Z and LeftToRight runs along the extend line.
                // BottomToTop is the negated cross product LeftToRight × Z. For LeftToRight =
                // (1,0,0), X×Z = (0,-1,0), which negates to (0,1,0).
                frameVectors = new FrameVectors
                {
                    Normal = XYZ.BasisZ,
                    LeftToRight = extendLine.Direction,
                };
                frameVectors.BottomToTop = frameVectors.LeftToRight.CrossProduct(frameVectors.Normal).Negate().Normalize();
            }

            var extendVector = frameVectors.Normal;

            // The vector normal to both lines. For a boundary along Y and an extend line along X,
            // Y×X = (0,0,-1).
            extendVector = extendToLine.Direction.CrossProduct(extendLine.Direction).Normalize();
            var planeForIntersect = GetPlaneLineLiesOn(extendToLine, extendLine, extendVector);
            // The extend line is made unbound so an intersection beyond its current ends is still
            // found.
            var intersectionPoint = IntersectionUtils.CurvePlaneIntersection(extendLine.MakeLineUnbound(), planeForIntersect, true);
            if (intersectionPoint != null)
            {
                int pointIndex;
                // pointIndex reports which end was moved: 0 for the start, otherwise the end.
                var newLocationLine = LineUtils.ExtendLineToPoint(extendLine, intersectionPoint, clickedPoint, out pointIndex);
                if (newLocationLine != null)
                {
                    // Pinned members are unpinned before their location is set. Only members of
                    // the current tool are pinned again afterwards.
                    if (extendElement.Pinned)
                        extendElement.Pinned = false;
                    extendElement.SetLocationCurveCurve(newLocationLine);
                    
                    // The steel branch is used only in the steel tool when wood-style trimming is
                    // not forced.
                    var steelTool = GLOBAL_STATE.IsSteelTool() && !_alwaysTrimAsInWoodTool;
                    var addEls = false;
                    TotalFrame extendElementFrame = null;
                    // addEls is true only when the member is a beam of an external horizontal
                    // additional element in its own frame. An exception leaves it false.
                    if (allowExtendElement)
                    {
                        extendElementFrame = extendElement.GetFrameFromStud();
                        try
                        {
                            addEls = extendElementFrame?.AdditionalElementsManager?.GetAllHorizontal()?
                                .Where(x => x.HorizontalAdditionalElementType.IsExternal())
                                .Any(x => x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(extendElement.UniqueId)) == true;

                        }
                        catch { }
                        // If extendVector is parallel to the frame normal in either direction, the
                        // frame normal itself is used so its sign follows the frame.
                        if (extendElementFrame != null && extendVector.IsVectorsEqualAnySide(extendElementFrame.CommonWallFrameInfo.FrameV.Normal))
                            extendVector = extendElementFrame.CommonWallFrameInfo.FrameV.Normal;
                        // The frame is passed on to formula calculation only when addEls holds.
                        if (!addEls)
                            extendElementFrame = null;
                    }

                    var isPlateForFormulas = extendElement.IsPlateForFormulas();
                    // A member counts as a plate when its TOP_BOTTOM_PLATE parameter is true or
                    // its beam usage is "Board".
                    var isTopOrBottomPlate = (extendElement.HasParameter(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE) && extendElement.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE)) || extendElement.GetBeamUsage() == "Board";
                    // Start-end branch. Steel plates get SLOPE_START and a zero bottom slope.
                    // Other steel members get a bottom slope and a zero SLOPE_START.
                    if (pointIndex == 0)
                    {
                        extendElement.SetStartData(extendTo, true);
                        if (steelTool)
                        {
                            if (isTopOrBottomPlate)
                            {
                                var slope = BlockingUpdater.GetStartSlopeNewWay(extendLine.Direction, extendToLine.Direction, extendVector, true, true, false);
                                FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_START, slope);
                                extendElement.SetBottomSlope(0);
                            }
                            else
                            {
                                var studLine = extendToLine.Direction;
                                // studLine is negated when it neither passes
                                // IsVectorPointingToSide against LeftToRight nor is parallel to
                                // BottomToTop.
                                if (!studLine.IsVectorPointingToSide(frameVectors.LeftToRight, 0) &&
                                    !studLine.IsVectorsEqualAnySide(frameVectors.BottomToTop))
                                {
                                    studLine = studLine.Negate();
                                }
                                var slope = extendElement.GetSlope(studLine,frameVectors,true);
                                extendElement.SetBottomSlope(slope);
                                FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_START, 0);
                            }
                            
                        }
                        else if (addEls)
                        {
                            // In the additional-element case, formula plates get SLOPE_START and
                            // other members get a bottom slope.
                            if (isPlateForFormulas)
                            {
                                var slope = BlockingUpdater.GetStartSlopeNewWay(extendLine.Direction, extendToLine.Direction, extendVector, true, false, true);
                                FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_START, slope);
                            }
                            else
                            {
                                // The start end uses the negated facing orientation. The matching
                                // end-branch call uses it unnegated.
                                var slope = BlockingUpdater.GetStudSlopeNewWay(extendToLine.Direction, extendVector, extendElement.GetFacingOrientation().Negate(),extendElement);
                                extendElement.SetBottomSlope(slope);
                            }
                        }
                        else if (extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_START) || extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_START_T))
                        {
                            double slope;
                            // Plates and other members differ only in the last two flags passed to
                            // GetStartSlopeNewWay. The result is written to both SLOPE_START and
                            // SLOPE_START_T.
                            if (isTopOrBottomPlate)
                                slope = BlockingUpdater.GetStartSlopeNewWay(extendLine.Direction, extendToLine.Direction, extendVector, true, true, false);
                            else
                                slope = BlockingUpdater.GetStartSlopeNewWay(extendLine.Direction, extendToLine.Direction, extendVector, true, false, true);
                            FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_START, slope);
                            FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_START_T, slope);
                        }
                        else
                        {
                            var slope = BlockingUpdater.GetStudSlopeNewWay(extendToLine.Direction, extendVector, extendElement.GetFacingOrientation().Negate(), extendElement);
                            extendElement.SetBottomSlope(slope);
                        }
                    }
                    else
                    {
                        // End branch. It mirrors the start branch using SLOPE_END, SLOPE_END_T,
                        // the top slope and the unnegated facing orientation.
                        extendElement.SetEndData(extendTo, true);
                        if (steelTool)
                        {
                            if (isTopOrBottomPlate)
                            {
                                // GetEndSlopeNewWay takes extendVector after the flag, unlike the
                                // start call.
                                var slope = BlockingUpdater.GetEndSlopeNewWay(extendLine.Direction, extendToLine.Direction, true, extendVector, true);
                                FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_END, slope);
                                extendElement.SetTopSlope(0);
                            }
                            else
                            {
                                var studLine = extendToLine.Direction;
                                if (!studLine.IsVectorPointingToSide(frameVectors.LeftToRight, 0) &&
                                    !studLine.IsVectorsEqualAnySide(frameVectors.BottomToTop))
                                {
                                    studLine = studLine.Negate();
                                }
                                var slope = extendElement.GetSlope(studLine, frameVectors,true);
                                extendElement.SetTopSlope(slope);
                                FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_END, 0);
                            }
                        }
                        else if (addEls)
                        {
                            if (isPlateForFormulas)
                            {
                                var slope = BlockingUpdater.GetEndSlopeNewWay(extendLine.Direction, extendToLine.Direction, true, extendVector, false);
                                FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_END, slope);
                            }
                            else
                            {
                                var slope = BlockingUpdater.GetStudSlopeNewWay(extendToLine.Direction, extendVector, extendElement.GetFacingOrientation(),extendElement);
                                extendElement.SetTopSlope(slope);
                            }
                        }
                        else if (extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_END) || extendElement.HasParameter(GLOBAL_PARAMETERS.SLOPE_END_T))
                        {
                            double slope;
                            // Plates and other members differ only in the last flag. The same
                            // value is written to both end parameters.
                            if (isTopOrBottomPlate)
                                slope = BlockingUpdater.GetEndSlopeNewWay(extendLine.Direction, extendToLine.Direction, true, extendVector, true);
                            else
                                slope = BlockingUpdater.GetEndSlopeNewWay(extendLine.Direction, extendToLine.Direction, true, extendVector, false);
                            FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_END, slope);
                            FramingParameterUtils.SetParameterValue(extendElement, GLOBAL_PARAMETERS.SLOPE_END_T, slope);
                        }
                        else
                        {
                            var slope = BlockingUpdater.GetStudSlopeNewWay(extendToLine.Direction, extendVector, extendElement.GetFacingOrientation(), extendElement);
                            extendElement.SetTopSlope(slope);
                        }
                    }

                    // Formulas are recalculated only for the end that moved. The frame argument is
                    // null unless addEls held.
                    var calculateFormulasForEnds = pointIndex == 0 ? CalculateFormulasForEnds.Start : CalculateFormulasForEnds.End;
                    BeamAutoParameterFiller.AutoCalculateFormulas(_uiDoc.Document, extendElementFrame, new List<FamilyInstance> { extendElement }, null, calculateFormulasForEnds, false);

                    if (allowExtendElement)
                        extendElement.Pinned = true;

                    atLeastOneExtended = true;
                    // Regenerates so the next pick and its geometry reflect the member just moved.
                    _uiDoc.RegenerateWithRefreshActiveView();

                    // Members outside the current tool are cut against the beams around them
                    // instead of being re-pinned.
                    if (!allowExtendElement)
                        MultiHostCutBeamsService.CutBeamWithAroundBeams(extendElement);
                }
            }
        }

        /// <summary>
        /// Returns null when the pick is not a FamilyInstance, which ends the picking loop.
        /// </summary>
        private FamilyInstance GetElementToExtend(out XYZ clickedPoint)
        {
            var elementLineBasedStrFramingFilter = new LineBasedStrFramingFilter();
            var elementToExtend = _uiDoc.PromptUserToSelectInModel(ObjectType.Element, elementLineBasedStrFramingFilter, Localization.GetString("messageSelectelementToExtend"), out clickedPoint) as FamilyInstance;
            return elementToExtend;
        }

        public FamilyInstance GetExtendBoundary()
        {
            return GetExtendBoundary(_uiDoc);
        }

        /// <summary>
        /// Static so it can be called without an instance. It uses the same line-based framing
        /// filter as the extend pick and discards the clicked point.
        /// </summary>
        public static FamilyInstance GetExtendBoundary(UIDocument uiDoc)
        {
            var elementLineBasedStrFramingFilter = new LineBasedStrFramingFilter();
            var extendBoundary = uiDoc.PromptUserToSelectInModel(ObjectType.Element, elementLineBasedStrFramingFilter, Localization.GetString("messageSelectelementToExtendTo"), out _) as FamilyInstance;
            return extendBoundary;
        }

        /// <summary>
        /// Revit builds this plane from two in-plane basis vectors, so "normal" is an in-plane
        /// direction and the plane contains the boundary line. In the fallback, for a boundary
        /// along Y and an extend line along X, normal = Y×X = -Z. The plane is then the vertical
        /// plane through the boundary, which the extend line crosses at the boundary.
        /// </summary>
        private static Plane GetPlaneLineLiesOn(Line exendToLine, Line exendLine, XYZ frameNormal)
        {
            var normal = exendToLine.GetPerpendicularVectorToCurveUp(frameNormal);
            // Falls back to the cross product of the two lines when the helper returns null, zero,
            // or a vector parallel to the boundary direction.
            if (normal == null || exendToLine.Direction.IsVectorsEqualOrZero(normal) || normal.IsVectorsEqual(XYZ.Zero))
            {
                normal = exendToLine.Direction.CrossProduct(exendLine.Direction).Normalize();
            }
            var planeForIntersect = Plane.CreateByOriginAndBasis(exendToLine.GetEndPoint(0), normal, exendToLine.Direction);
            return planeForIntersect;
        }
    }
}
