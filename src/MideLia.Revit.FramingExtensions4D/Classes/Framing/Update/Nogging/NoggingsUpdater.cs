/*
 * Sets the parameters of Revit nogging beams already placed in a wall frame, and groups vertical
 * bounds around openings so noggings can be joined across them. NoggingParametersUpdater is built
 * once per frame and nogging setting, and UpdateSetParametersValues is called per placed beam. For
 * each beam it either removes the segment's beams, when the beam hits a frame side box, or sets
 * center data, copied parameters, flanges, joins, cut slopes, rotation and row number, then
 * deletes elements in intersected protection boxes. LeftRightCureAndBounds pairs a left and right
 * item with two opposite-facing planes. LeftRightCureAndBoundsJoiner sorts these pairs along a
 * direction, merges overlapping ones, then merges neighbours closer than a limit.
 * NoggingsThroughOpeningsVertical builds such pairs from vertical opening bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Bindings;
using MideLia.Common;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Geometry.Comparers;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.Extentions.Extentions;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Noggings.Experimental;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingRules;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Rules.ProtectionBoxesOfElements;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.Transaction;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.ViewModel;
using MideLia.Revit.UnitsUtil;
using MideLia.Utilities;
using MideLia.WorkshopDrawings.Model;
using Autodesk.Revit.DB;
using MideLia.Revit.Extentions;
using Curve = Autodesk.Revit.DB.Curve;
using Line = Autodesk.Revit.DB.Line;
using Plane = Autodesk.Revit.DB.Plane;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging
{
  
    
    /// <summary>
    /// Holds the per-frame context (document, frame, nogging settings, vertical symbol, protection
    /// boxes) that UpdateSetParametersValues uses for every beam it updates.
    /// </summary>
    public class NoggingParametersUpdater
    {
        private readonly Document _doc;
        private readonly TotalFrame _frame;

        private readonly NoggingInfo _noggingInfo;
        private readonly bool _isCutOpenings;
        private readonly FamilySymbol _verticalSymbol;
        private readonly WallFramingManager _frameManager;
        /// <summary>
        /// Filled only when NoggingsUpdater.IsSplitingStuds is true. Otherwise it stays null, and
        /// DeleteOriginalStudIfSplitInstanceIsUpdated then does nothing.
        /// </summary>
        private readonly List<VerticalFrameSegment> _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide;
        /// <summary>
        /// Boxes whose member elements are deleted when an updated beam intersects them, but only
        /// under the DeleteOtherIntersectedElement resolve option.
        /// </summary>
        private readonly List<OrientedBoundingBoxFromElements> _protectionBoxesCantSecondartyVerticalStud;
        /// <summary>
        /// Starts null and is replaced by the result of NoggingUpdaterUtils.CopyParameters on each
        /// update, so the list is carried from one beam to the next; that is why it is not
        /// readonly.
        /// </summary>
        private List<Tuple<string, string>> _parametersToCopyFromVertical;
        private readonly StudType _studType;

        public NoggingParametersUpdater(WallFramingManager frameManager, NoggingInfo noggingInfo, FamilySymbol verticalSymbol, bool isCutOpenings, List<OrientedBoundingBoxFromElements> protectionBoxesCantSecondartyVerticalStud)
        {
            _frameManager = frameManager;
            _doc = _frameManager.FrameHost.Document;
            _frame = _frameManager.Frame;
            _noggingInfo = noggingInfo;
            _verticalSymbol = verticalSymbol;
            _isCutOpenings = isCutOpenings;
            _protectionBoxesCantSecondartyVerticalStud = protectionBoxesCantSecondartyVerticalStud;

            // The segments are gathered once here, so later lookups of split studs use the frame
            // as it was when this updater was built.
            if (NoggingsUpdater.IsSplitingStuds(_frame, noggingInfo))
            {
                _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide = SearchInFrameUtils.GetSegments(_frame, _doc, true, true, true);
            }

            _studType = _noggingInfo.StudsType;
        }

        /// <summary>
        /// Обновляет параметры перемычек
        /// </summary>
        /// <param name="copySlope">если установлен то выставляет slope из </param>
        public void UpdateSetParametersValues(
            CustomJoinItemAnalyzed item, 
            ArrayNoggings currentArray, 
            FamilyInstance beam,
            FramingBeam framingBeam,
            List<OrientedBoundingBoxFromElements> frameHostSideBoxes,
            HorizontalFrameSegment segment,
            bool copySlope,
            bool setLeftRightParameters, bool isLeft, bool isRight, 
            Curve insertCurve,
            int currentArrayMaxPlacedRowNumber,
            FramingBeam splitFramingBeam = null)
        {
            // A null beam makes the whole update a no-op.
            if (beam != null)
            {
                bool? fromStartToEnd;
                // Placement direction is applied only when the segment carries a non-null
                // "NoggingIsFromStartToEnd" setting. True passes (true, false) and false passes
                // (false, true).
                if (segment.GetSetting<bool?>("NoggingIsFromStartToEnd", out fromStartToEnd) && fromStartToEnd.HasValue)
                {
                    new[] { beam }.SetPlacementDirection(fromStartToEnd.Value, !fromStartToEnd.Value);
                }

                // For siding noggings only the first row gets a start offset: a negative array
                // offset is used as is (for example -0.1 gives -0.1), while zero or a positive
                // offset (for example 0.2) gives 0.
                if (_frame.GetConfigurationType().IsSidingNoggings(_studType))
                {
                    //applying offset for lowest nogging rows from the site beam
                    if (segment.RowNumber == 1)
                    {
                        if (currentArray.Offset < 0)
                        {
                            beam.SetStartOffset(currentArray.Offset);
                        }
                        else
                        {
                            beam.SetStartOffset(0);
                        }
                    }
                }

                //удаляет или сдвигает предыдущий разделяющийся элемент
                DeleteOriginalStudIfSplitInstanceIsUpdated(beam);

                // True only when the delete-intersected option is DeleteOtherIntersectedElement
                // and the beam touches one of the frame side boxes.
                bool intersectingFrameEnds = IsIntersectingFrameEnds(beam, frameHostSideBoxes);
                // Segments produced by splitting a stud carry this serialized setting and are
                // never dropped for touching the frame ends.
                if (segment.HasSerializedSetting("SplitedStudOriginalUnsplitedSegmentUID"))
                {
                    intersectingFrameEnds = false;
                }

                // When the beam does hit a frame end, none of the parameters are set; the else
                // branch removes the beams of the segment's profile curve instead.
                if (!intersectingFrameEnds)
                {
                    bool? setCenter = null;
                    // Null leaves the centering choice to SetCenterAndOtherCommonParameters;
                    // cutting openings passes false explicitly.
                    if (_isCutOpenings)
                    {
                        setCenter = false;
                    }

                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false, setCenter);

                    //sets parameters from adjusted elements
                    CopyParametersFromJoinedElementsAndAnyStud(beam, segment);

                    // копирует из вертикальной стойки
                    UpdateNoggingParameters(item, currentArray, setLeftRightParameters, isLeft, isRight, segment, beam, insertCurve, framingBeam, splitFramingBeam);

                    //если скос не задал. копирует в зависимости от condition
                    NoggingUpdaterUtils.CopyParametersFromJoinedElements(_frame, beam, segment, 
                        _frameManager.DatumPlane, _studType, copySlope, 
                        splitFramingBeam?.HasStartSplitInfo() != true,
                        splitFramingBeam?.HasEndSplitInfo() != true
                        );

                    // NON PARAMETRIC NOGGING
                    if (!(DoubleUtilities.IsDoublesEqual(segment.StartFlange, 0)) && segment.JoinsToOnStart == null)
                    {
                        beam.SetStartFlange(segment.StartFlange, false);
                    }

                    // NO CONDITION REQUIERED: DOUBLE PARAMETRIC
                    // PARAMETRIC NOGGING
                    beam.SetStartData(segment.JoinsToOnStart, true, true, false, false);

                    // NON PARAMETRIC NOGGING
                    if (!(DoubleUtilities.IsDoublesEqual(segment.endFlange, 0)) && segment.JoinsToOnEnd == null)
                    {
                        beam.SetEndFlange(segment.endFlange, false);
                    }

                    // NO CONDITION REQUIERED: DOUBLE PARAMETRIC
                    // PARAMETRIC NOGGING
                    beam.SetEndData(segment.JoinsToOnEnd, true, true, false, false);

                    // direction h
                    XYZ insertCurveVector = VectorUtils.GetVectorOfCurve(insertCurve);

                    // direction v
                    XYZ directionV = insertCurveVector.
                        CrossProduct(_frame.CommonWallFrameInfo.FrameV.Normal)
                        .Normalize();

                    // With RotateBySlope the cut slopes use the in-plane perpendicular as is.
                    // Otherwise its Z is zeroed and it is renormalized, so the angle is measured
                    // against its horizontal projection. Both results are negated before being
                    // set.
                    if (_noggingInfo.RotateBySlope)
                    {
                        beam.SetStartSlopeCuttingElementInBPlane(
                            -BeamCreator.GetSlopeToFaceOnHPlane(insertCurveVector,
                                segment.LeftLengthen?.Plane?.Normal,
                                directionV
                            ));

                        beam.SetEndSlopeCuttingElementInBPlane(
                            -BeamCreator.GetSlopeToFaceOnHPlane(insertCurveVector,
                                segment.RightLengthen?.Plane?.Normal,
                                directionV
                                ));
                    }
                    else
                    {
                        beam.SetStartSlopeCuttingElementInBPlane(
                            -BeamCreator.GetSlopeToFaceOnHPlane(insertCurveVector,
                                segment.LeftLengthen?.Plane?.Normal,
                                directionV.GetXYZWithZ(0).Normalize()
                            ));

                        beam.SetEndSlopeCuttingElementInBPlane(
                            -BeamCreator.GetSlopeToFaceOnHPlane(insertCurveVector,
                                segment.RightLengthen?.Plane?.Normal,
                                directionV.GetXYZWithZ(0).Normalize()
                            ));
                    }


                    // This reads Rotate180 after UpdateNoggingParameters, which may have forced it
                    // to true for single vertical siding noggings in floor/roof wood-tool mode.
                    NoggingUpdaterUtils.SetAdditionalParameters(_frame, segment, beam, item.Item.JoinItemDefinition.Rotate180);


                    //установка build in place для нормальной работы плотника а не его сводов
                    NoggingUpdaterUtils.SetBuildInPlace(item, beam, segment, currentArray, currentArrayMaxPlacedRowNumber);

                    //if first intended construct the same element group of studs for estimations
                    if (currentArray.Spacing.IsZero())
                    {
                        beam.SetRowNumber(segment.RowNumber);
                    }
                    else
                    {
                        beam.SetRowNumber(0);
                    }
                    // Deletion runs last, after all parameters are set, and only under the
                    // DeleteOtherIntersectedElement option.
                    DeleteOtherElementsIntersectedWithThisBeam(beam);
                }
                else
                {
                    segment.ProfileCurve.RemoveAllBeams(_doc);
                }

            }

        }

        /// <summary>
        /// Applies nogging-specific parameters in a fixed order. Parameters copied from the
        /// vertical symbol come first, so any parameter written again below ends with the later
        /// value, and SetSlope runs last after the other values are set.
        /// </summary>
        private void UpdateNoggingParameters(
            CustomJoinItemAnalyzed item,
            ArrayNoggings currentArray, 
            bool setLeftRightParameters, 
            bool isLeft, bool isRight, 
            HorizontalFrameSegment segment, 
            FamilyInstance beam, 
            Curve insertLine, 
            FramingBeam framingBeam, FramingBeam splitFramingBeam)
        {
            //копирование параметров напрямую, которые отсутствуют в конфигурационном файле
            _parametersToCopyFromVertical = NoggingUpdaterUtils.CopyParameters(_verticalSymbol, _parametersToCopyFromVertical, 
                                                                               beam);


            //получает plane,neat spacing and other
            FrameDatumPlane plane = _frameManager.DatumPlane;

            // When _noggingInfo is null this whole block is skipped, and only the angle,
            // analytical, row, left/right, external/internal and slope steps below still run.
            if (_noggingInfo != null)
            {
                var configurationType = _frame.GetConfigurationType();

                //устанавливает горизонтальное сидинг(конкретно у этого от Вертикального не в конфигурационном файле)
                beam.SetParameterValue("Horizontal Siding", 
                    NoggingUpdaterUtils.IsHorizontalSiding(configurationType, _studType));

                //устанавливает параметр Row(нужен например для расчета веса)
                CustomJoinUpdaterUtils.SetRowParameter(beam, item);


                //if used rotate180 on the wall end stud so rotate parameters are wrong
                beam.SetRotatedParametersSpecialCase180(item);


                //offsets нужно добавить offset is signed!!!
                beam.SetParameterValue("Base Offset", currentArray.Offset);

                //то что CONFIG_ARRAY_DIRECTION нужно было копировать и установить для нормального нумерования перемычек
                new[] { beam }.SetPlacementDirection(
                    currentArray.ArrayDirection.IsFromBottomWithCenter(),
                    currentArray.ArrayDirection.IsFromTop()
                );

                // Vertical noggings are rotated by a vector taken from the datum plane at the
                // insert line's start point. Rotate90 turns that vector by crossing it with
                // BottomToTop, because the beam direction has changed.
                if (StudTypeUtilities.IsVerticalNogging(_studType))
                {
                    XYZ rotateVector = plane.GetRotateVector(
                        insertLine.GetEndPoint(0));

                    if (item.Item.JoinItemDefinition.Rotate90)
                    {
                        //если не сделать перерасчет = то ничего не получится так как direction поменялся
                        rotateVector = rotateVector.CrossProduct(plane.BottomToTop);
                    }

                    // This writes Rotate180 back into the shared join item definition, so the
                    // value persists on the item for later readers, including
                    // SetAdditionalParameters in the caller.
                    if (GLOBAL_STATE.IsFloorRoof() && GLOBAL_STATE.IsWoodTool()   
                        && configurationType.IsSidingConfiguration() && _studType.IsVerticalNoggingSingle())
                    {
                        item.Item.JoinItemDefinition.Rotate180 = true;
                    }

                    _frame.GetCreateBeamData().RotateBeamRevit(beam, rotateVector, item.Item.JoinItemDefinition.Rotate180, framingBeam);

                    // ROOF_SLOPE2 is copied from the element joined at the end of the segment,
                    // never from the start.
                    beam.SetParameterValue(GLOBAL_PARAMETERS.ROOF_SLOPE2, 
                        segment.JoinsToOnEnd.GetParameterValueAsDoubleNotNullable(GLOBAL_PARAMETERS.ROOF_SLOPE2));
                }
                else if (item.Item.JoinItemDefinition.Rotate90)
                {
                    _frameManager.Frame.GetCreateBeamData().RotateBeamByParameterToRotate90Possition(beam, item.Item.JoinItemDefinition.Rotate180, false);
                }
                else
                {
                    _frameManager.Frame.GetCreateBeamData().RotateBeamByParameter(beam, item.Item.JoinItemDefinition.Rotate180, false);
                }

                //require study rework, but parameter FI didn`t work
                SetExtendedEnds(beam,item.Item.JoinItemDefinition.ExtendEnds);

                if (StudTypeUtilities.IsVerticalNogging(_studType))
                {
                    //Set Direction from top
                    beam.SetParameterValue(GLOBAL_PARAMETERS.SIDING_FROM_END,
                        currentArray.ArrayDirection == ArrayFromTopBottom.FromTop || currentArray.ArrayDirection == ArrayFromTopBottom.FromHigherElementInPairFromTop);
                }


                // For diagonal placement, LEFT_SIDE and RIGHT_SIDE become true when the element
                // joined at that end is found as a wall end stud by its UniqueId; a missing join
                // gives false.
                if (_noggingInfo.DiagonalSettings.PlacementType != DiagonalNoggingPlacementType.None)
                {
                    var isStartWallEndStud = segment.JoinsToOnStart != null &&
                            _frame.SearchWallEndStudByBeamUid(segment.JoinsToOnStart.UniqueId) != null;

                    var isEndWallEndStud = segment.JoinsToOnEnd != null &&
                            _frame.SearchWallEndStudByBeamUid(segment.JoinsToOnEnd.UniqueId) != null;

                    beam.SetParameterValue(GLOBAL_PARAMETERS.LEFT_SIDE, isStartWallEndStud);
                    beam.SetParameterValue(GLOBAL_PARAMETERS.RIGHT_SIDE, isEndWallEndStud);

                }
            }

            //установка slope
            BeamCreator.SetAngleParametersNoggngs(beam, segment, splitFramingBeam);

            //CutOpenings для реза только по проему
            if (_isCutOpenings)
            {
                // With cut openings the analytical model parameter is switched off on every
                // updated nogging.
                beam.SetAnalyticalModelParameter(false);
            }

            // SIDING_NUMBER is written for every beam, independent of the zero-spacing rule the
            // caller applies to the row number.
            beam.SetParameterValue(GLOBAL_PARAMETERS.SIDING_NUMBER, segment.RowNumber);

            //если установлен то выставляет left right parameters
            if (setLeftRightParameters)
            {
                // The AddToSide value of the array is passed along with the left/right flags.
                NoggingUpdaterUtils.SetLeftRightParameters(setLeftRightParameters, isLeft, isRight,
                    beam, currentArray.AddToSide);
            }
            else
            {
                //is not a wall frame, and it is new element, so null settings by default
                beam.NullifyInsertLeftRightParameters();
            }

            NoggingUpdaterUtils.SetExternalInternal(beam, item);

            //all setting are set up, and beam is adjusted parameters are set
            beam.SetSlope(plane);
        }

        /// <summary>
        /// Копирует параметры если 
        /// </summary>
        /// <param name="beam">Копируемая перемычка</param>
        protected void CopyParametersFromJoinedElementsAndAnyStud(
            FamilyInstance beam, 
            HorizontalFrameSegment segment)
        {
            // Copies from only one element: the start join when present, otherwise the end join.
            // With both present, nothing comes from the end element.
            NoggingUpdaterUtils.CopyParameterFromJoinedElement(beam, segment.JoinsToOnStart ?? segment.JoinsToOnEnd);
        }

        /// <summary>
        /// Если перемычка соединена то производится обновление копированием в зависимости от условий
        /// Сокращатель(не удаляет стойку) / не сокращатель
        /// </summary>
        /// <param name="beam">Копируемая перемычка</param>
        protected void DeleteOriginalStudIfSplitInstanceIsUpdated(
            FamilyInstance beam)
        {
            // Every exception from the lookup or deletion is swallowed, so a failure here never
            // stops the rest of the beam update.
            try
            {
                
                if (_segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide != null)
                {
                    string originalNumber;

                    //IN THIS PLACE PROBLEM WITH SEGMENTS
                    VerticalFrameSegment segmentVerticalFromOriginalUid = 
                        VerticalFreeNoggingsFromHorSplitter.
                            GetVerticalOriginalSegmentFromSplitedStudInstaceUid(_frame, _doc, beam.UniqueId, 
                            out originalNumber, _segmentsHackToFixSplitedStudProblemWhenBothInstancesAreMovedToSide);

                    if (segmentVerticalFromOriginalUid != null)
                    {
                        // A non-empty original number other than "0" means the original stud was
                        // rebuilt, so it is kept. Only an empty or "0" number leads to deleting
                        // all beams of the original vertical segment.
                        if (!string.IsNullOrWhiteSpace(originalNumber) && originalNumber != "0")
                        {
                            return;
                        }

                        //если не была пересобрана то нужно удалить
                        DocumentUtils.DeleteElements(segmentVerticalFromOriginalUid.GetAllBeams(_doc), _doc);
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        private void DeleteOtherElementsIntersectedWithThisBeam(FamilyInstance beam)
        {
            if (_noggingInfo.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType == 
                DeleteOtherElementsThenNoggingIntersectsThemResolveType.DeleteOtherIntersectedElement)
            {
                // Each protection box is tested against the beam, and every member of each
                // intersecting box is deleted by its UniqueId.
                List<OrientedBoundingBoxFromElements> protectionBoxesIntersected = _protectionBoxesCantSecondartyVerticalStud.FindAll(protectionBox => protectionBox.IsIntersecting(beam, false));

                if (protectionBoxesIntersected.Any())
                {
                    foreach (var protectionBox in protectionBoxesIntersected)
                    {
                        foreach (var element in protectionBox.members)
                        {
                            _doc.DeleteElement(element.ElemenUid);
                        }
                    }
                }
            }
        }

        private bool IsIntersectingFrameEnds(FamilyInstance beam, List<OrientedBoundingBoxFromElements> frameHostSideBoxes)
        {
            // Any resolve type other than DeleteOtherIntersectedElement yields false without
            // testing the side boxes.
            return _noggingInfo.DeleteOtherIntersectedElementsOptions.DeleteOtherElementsThenNoggingIntersectsThemResolveType ==
                   DeleteOtherElementsThenNoggingIntersectsThemResolveType.DeleteOtherIntersectedElement
                   && frameHostSideBoxes.Any(sideBox => sideBox.IsIntersecting(beam, false));
        }

        /// <summary>
        /// A null settings object leaves both extension flags untouched. Otherwise any nonzero
        /// ExtendStart or ExtendEnd value counts as extended.
        /// </summary>
        public static void SetExtendedEnds(Element element, ExtendEndsData settings)
        {
            if (settings == null)
            {
                return;
            }

            element.SetStartExtended((int)settings.ExtendStart != 0);
            element.SetEndExtended((int)settings.ExtendEnd != 0); //EXTEND_END 
        }


        
    }

    /// <summary>
    /// Pairs a left and right item with two bounding planes: Plane1 through the left origin facing
    /// against the normal, and Plane2 through the right origin facing along it, so the span lies
    /// between them.
    /// </summary>
    public class LeftRightCureAndBounds<T> : TwoBoundingPlanes
    {
        public T Left;
        public T Right;

        public LeftRightCureAndBounds(T left, T right, XYZ normal, XYZ leftOrigin, XYZ rightOrigin)
        {
            Left = left;
            Right = right;

            Plane1 = Plane.CreateByNormalAndOrigin(normal.Negate(), leftOrigin);
            Plane2 = Plane.CreateByNormalAndOrigin(normal, rightOrigin);
        }

        /// <summary>
        /// Если расстояние между рамками окон меньше или равно distance то они объединятся
        /// </summary>
        public bool Join(LeftRightCureAndBounds<T> other, double joinDistance)
        {
            
            // Merging needs the signed distance from this Plane2 to the other Plane1 to be above
            // zero and at most joinDistance. For example, 0.5 with joinDistance 1.0 merges, while
            // 1.5, zero or a negative value do not. A merge takes over the other's Right and
            // Plane2.
            double distance = Plane2.GetDistanceBetweenPlanesWithSign(other.Plane1);

            if (DoubleUtilities.IsMoreThenZero(distance))
            {
                if (DoubleUtilities.IsLessOrEqual(distance, joinDistance))
                {
                    Right = other.Right;
                    Plane2 = other.Plane2;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tests only the other pair's two plane origins against this span. If its left origin is
        /// inside, the right side is extended unless the other is fully contained. Either way true
        /// means the other is absorbed and can be removed; false means neither origin is inside.
        /// </summary>
        public bool JoinOverlappingAndContained(LeftRightCureAndBounds<T> other)
        {
            if (IsPointBetweenBounds(other.Plane1.Origin, true))
            {
                if (!IsPointBetweenBounds(other.Plane2.Origin, true))
                {
                    Right = other.Right;
                    Plane2 = other.Plane2;
                }

                return true;
            }
            
            // This branch is the mirror case: only the other's right origin is inside, so this
            // pair takes over the other's Left and Plane1.
            if (IsPointBetweenBounds(other.Plane2.Origin, true))
            {
                if (!IsPointBetweenBounds(other.Plane1.Origin, true))
                {
                    Left = other.Left;
                    Plane1 = other.Plane1;
                }

                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Merges bound pairs in place along one direction. Callers should use the returned list,
    /// because sorting produces a new list and the argument list is left unchanged.
    /// </summary>
    public class LeftRightCureAndBoundsJoiner<T>
    {
        /// <summary>
        /// Объединяет группы вертикалей между окон если есть смысл
        /// И оставляет вертикали попавшие в проемы, так как это будут первые и последние
        /// </summary>
        public static List<LeftRightCureAndBounds<T>> Join(List<LeftRightCureAndBounds<T>> bounds, XYZ leftToRight, double joinDistance)
        {
            //Сортировка вертикалей относительно плоскости Левой
            bounds = SortByDirection(bounds, leftToRight);

            //Объединяет перемычки между которыми нету вертикальных стоек а только проем
            JoinOverlapping(bounds);

            //Объединение перемычек между вертикалями если дистанция удовл
            for (int i = bounds.Count - 1; i > 0; --i)
            {
                // Iterating from the end lets RemoveAt drop the absorbed pair without shifting
                // pairs still to visit. A merged pair is then compared with its left neighbour, so
                // chains collapse. For A, B and C all within joinDistance, B absorbs C, then A
                // absorbs the widened B, leaving one pair.
                if (bounds[i - 1].Join(bounds[i], joinDistance))
                {
                    bounds.RemoveAt(i);
                }
            }

            return bounds;
        }

        private static List<LeftRightCureAndBounds<T>> SortByDirection(List<LeftRightCureAndBounds<T>> bounds, XYZ leftToRight)
        {
            // Orders pairs by their left plane origin, projected on leftToRight by the comparer,
            // so that neighbours in the list are neighbours along the wall.
            return bounds.OrderBy(x => x.Plane1.Origin,
                                  new XYZ_ByDirectionComparer(leftToRight))
                         .ToList();
        }

        /// <summary>
        /// Runs before the distance merge so that overlapping or nested spans are fused first, and
        /// the distance test only sees disjoint neighbours.
        /// </summary>
        private static void JoinOverlapping(List<LeftRightCureAndBounds<T>> bounds)
        {
            //Соединение вертикалей и проемов и устранение перекрывания объединение
            //бывает что некоторые проемы прлересекают или идут одни после других - нужно соединить и объединить 

            for (int i = (bounds.Count - 1); i > 0; --i)
            {
                if (bounds[i - 1].JoinOverlappingAndContained(bounds[i]))
                {
                    bounds.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Turns vertical opening bounds into merged left/right spans, using the join limit from the
    /// nogging settings.
    /// </summary>
    public class NoggingsThroughOpeningsVertical
    {
        private readonly NoggingInfo _noggingInfo;
        private TotalFrame _frame;

        public NoggingsThroughOpeningsVertical(NoggingInfo noggingInfo)
        {
            _noggingInfo = noggingInfo;
        }

        public List<LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>> GetBounds(List<FrameAsCurveModel.VerticalOpeningNoggingBounds> bounds, FrameVectorBase fv)
        {
            List<LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>> simpleBounds = GetSimpleBounds(bounds,fv);

            // Spans are merged when the gap between them is at most
            // Limits.JoinOpeningsIfDistanceLessThan, measured along fv.LeftToRight.
            List<LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>> joinedBounds =
                LeftRightCureAndBoundsJoiner<Tuple<VerticalFrameSegment, string, string>>
                                                     .Join(simpleBounds, fv.LeftToRight, _noggingInfo.Limits.JoinOpeningsIfDistanceLessThan);

            return joinedBounds;
        }

        private List<LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>> GetSimpleBounds(
            List<FrameAsCurveModel.VerticalOpeningNoggingBounds> bounds, FrameVectorBase fv)
        {
            List<LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>> simpleBounds = new List<LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>>();

            // Any exception ends the loop silently. Pairs added before the failure are returned
            // and the rest are dropped.
            try
            {
                foreach (FrameAsCurveModel.VerticalOpeningNoggingBounds b in bounds)
                {
                    // Each span's left and right origins are the start points of the profile lines
                    // of its left and right vertical segments, and fv.LeftToRight serves as the
                    // plane normal.
                    Line leftLine = b.Left.Item1.ProfileCurve.GetLine();
                    Line rightLine = b.Right.Item1.ProfileCurve.GetLine();

                    simpleBounds.Add(
                        new LeftRightCureAndBounds<Tuple<VerticalFrameSegment, string, string>>(
                            b.Left,
                            b.Right,
                            fv.LeftToRight,
                            leftLine.GetEndPoint(0),
                            rightLine.GetEndPoint(0)
                        )
                    );
                }
            }
            catch
            {
            }

            return simpleBounds;
        }
    }
}
