/*
 * Builds or refreshes the left and right trimmer studs of a framed opening as Revit framing beams.
 * CreateUpdateTrimmerStuds stores the opening's sloped header and sill data, runs
 * UpdateSingleTrimmerLayer on the opening's top trimmer manager, and then deletes every beam held
 * by that manager's children. UpdateSingleTrimmerLayer calls CreateUpdateTrimmerBySide once per
 * side. CreateUpdateTrimmerBySide expands the side's custom trimmer connection into join items and
 * computes a start and end point for each item from the header, sill, offsets and intersecting
 * elements. It then reuses, creates or deletes the beam in the matching slot of the segment's
 * FramingBeams list. SetSlopedData has to run before the per-side method, because the header and
 * sill flags that method reads come from that shared field.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using Autodesk.Revit.DB;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Versions;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening.Push;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.CollectionExtensions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TypeInfoClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.ReferencesAnalyzer;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class TrimmerUpdater
    {
        //Global objs
        private readonly WallFramingManager _frameManager;
        private readonly FramingHost _frameHost;
        private readonly Document _doc;
        private readonly TotalFrame _frame;
        private readonly Level _frameHostLevel;
        private readonly IProfileIntersectionProvider _intersectManager;
        /// <summary>
        /// Starts as an empty SlopedHeaderSillData and is replaced through SetSlopedData. Every
        /// join item in CreateUpdateTrimmerBySide reads its header-exists, sill-exists and sloped
        /// flags.
        /// </summary>
        private SlopedHeaderSillData _slopedHeaderSillData = new SlopedHeaderSillData();

        /// <summary>
        /// _doc is read from frameHost, so a null host fails here rather than later.
        /// </summary>
        public TrimmerUpdater(WallFramingManager frameManager, FramingHost frameHost, TotalFrame frame, Level frameHostLevel, IProfileIntersectionProvider intersectManager)
        {
            _frameManager = frameManager;
            _frameHost = frameHost;
            _doc = frameHost.Document;
            _frame = frame;
            _frameHostLevel = frameHostLevel;
            _intersectManager = intersectManager;
        }

        /// <summary>
        /// Does nothing for a null opening or a missing trimmer manager. Any exception ends the
        /// method silently, and beams already processed keep their new state.
        /// </summary>
        public void CreateUpdateTrimmerStuds(FrameOpening fOpening)
        {
            try
            {
                if (fOpening != null && fOpening.TrimmerStudsManager != null)
                {
                    // This has to run first: the per-side method reads the header and sill flags
                    // from this field for every item.
                    SetSlopedData(SlopedHeaderSillData.GetSlopedData(fOpening, _frameHost.Fv));

                    double leftOffset = fOpening.OpeningInfo.OffsetInfo.LeftOffset;
                    double rightOffset = fOpening.OpeningInfo.OffsetInfo.RightOffset;

                    // Only the top trimmer layer is rebuilt; child layers are not updated.
                    UpdateSingleTrimmerLayer(fOpening,  fOpening.TrimmerStudsManager, leftOffset, rightOffset);

                    //Delete secondary trimmers
                    if (fOpening.TrimmerStudsManager.Children != null)
                    {
                        foreach (var item in fOpening.TrimmerStudsManager.Children)
                        {
                            // Every beam of each child manager is deleted on each update, so only
                            // the primary layer keeps trimmer studs.
                            DocumentUtils.DeleteElements(item.GetAllBeams(_frameHost.Document), _frameHost.Document);
                        }
                    }
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Public so that a caller of CreateUpdateTrimmerBySide can set the sloped flags itself;
        /// without a call, the default empty data is used.
        /// </summary>
        public void SetSlopedData(SlopedHeaderSillData slopedData)
        {
            _slopedHeaderSillData = slopedData;

        }

        /// <summary>
        /// Both sides use the same opening, document and frame. Each side gets its own header and
        /// sill wrapper, push direction and offset.
        /// </summary>
        private void UpdateSingleTrimmerLayer(FrameOpening fOpening, SingleTrimmerStudManager trimmerLayerManager, double leftOffset, double rightOffset)
        {
            //Left side trimmers
            VerticalFrameSegment leftSegment = trimmerLayerManager.GetLeftSegment();

            // The left push runs against the start-to-end direction. For example, a start-to-end
            // of (1,0,0) gives (-1,0,0), so the left studs move toward the wall start.
            XYZ pushXYZLeft = _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate();


            CreateUpdateTrimmerBySide(trimmerLayerManager.CustomTrimmerType.CustomTypeLeft, trimmerLayerManager, leftSegment, new SharedSegmentAndHeader(fOpening, _doc, _frame),
                                                new SharedSegmentAndSill(fOpening, _doc, _frame.CommonWallFrameInfo.FrameV, _frame.GetCurrentLayerWidth()),
                                                pushXYZLeft, leftOffset, fOpening.OpeningInfo.OpeningUID, fOpening.GetOffsetInfoWithRecalculations());


            //Right side trimmers
            VerticalFrameSegment rightSegment = trimmerLayerManager.GetRightSegment();

            // This mirrors the left side: the negated end-to-start direction points toward the
            // wall end.
            XYZ pushXYZRight = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ().Negate();


            CreateUpdateTrimmerBySide(trimmerLayerManager.CustomTrimmerType.CustomTypeRight, trimmerLayerManager, rightSegment, new SharedSegmentAndHeader(fOpening, _doc, _frame),
                                    new SharedSegmentAndSill(fOpening, _doc, _frame.CommonWallFrameInfo.FrameV, _frame.GetCurrentLayerWidth()), 
                                    pushXYZRight, rightOffset, fOpening.OpeningInfo.OpeningUID , fOpening.GetOffsetInfoWithRecalculations());

        }


        /// <summary>
        /// Returns nothing and exits quietly when the segment or its profile curve is null. Any
        /// exception is swallowed, so items placed before the failure stay as they are and the join
        /// refresh at the end is skipped.
        /// </summary>
        public void CreateUpdateTrimmerBySide(CustomTrimmerConnection customConnection, SingleTrimmerStudManager trimmerLayerManager, VerticalFrameSegment segment, SharedSegmentAndHeader openingHeader,
                SharedSegmentAndSill openingSill, XYZ pushVector, double offset, string openingUid, OpeningOffsets  openingOffsets)
        {
            try
            {
                if (segment?.ProfileCurve != null)
                {
                    // Called with the definition's total beam count before the loop indexes
                    // FramingBeams by counter, one index per analysed join item.
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, customConnection.Definition.GetTotalBeamCount(), _doc);
                    XYZ zUp = _frame.CommonWallFrameInfo.FrameV.BottomToTop;

                    // The same calculation data, with its header, sill, offsets and frame vectors,
                    // is shared by every point query below.
                    OpeningTrimmerCalculationData calcDataForTrimmer = new OpeningTrimmerCalculationData
                    {
                        Header = openingHeader,
                        Sill = openingSill,
                        Offsets = openingOffsets,
                        Fv = _frame.CommonWallFrameInfo.FrameV
                    };


                    // Uses the trimmer type of the first definition item only to find the base
                    // start point for the join analysis; the end point from this call is not used.
                    TrimmerStartEndDataSetter.GetInitialPointsForTrimmer(customConnection.Definition.Items.FirstOrDefault().JoinItemDefinition.TrimmerData.TrimmerType, segment, calcDataForTrimmer, _frameHost.Document, out XYZ pt1, out XYZ pt2);

                    int counter = 0;
                    // Shifts the start point sideways by the side's offset. For example, push
                    // (-1,0,0) with offset 0.5 moves pt1 by -0.5 along X.
                    pt1 += (pushVector * offset);

                    //Add start position
                    XYZ initialPosition = pt1;

                    var customJoinAnalyzer = new CustomJoinAnalyzer(customConnection, _frameManager);
                    
                    // Gives one entry per stud to place, each carrying its own translations from
                    // the shifted start, measured along the push direction and the frame normal.
                    var customJoinItems = customJoinAnalyzer.AnalyzeEnd(initialPosition, pushVector, _frame.CommonWallFrameInfo.FrameV.Normal);

                    foreach (var item in customJoinItems)
                    {
                        // The points are computed again for each item's own trimmer type and
                        // counter, so items in one connection can have different base lines.
                        TrimmerStartEndDataSetter.GetInitialPointsForTrimmer(item.Item.JoinItemDefinition.TrimmerData.TrimmerType, segment, calcDataForTrimmer, _doc, out pt1, out pt2, counter);
                        // Each point gets the same side offset as the base point, plus the item's
                        // translation from the zero X axis.
                        XYZ p1 = pt1.Add(pushVector * offset).Add(item.TranslationFromZeroXAxis);
                        XYZ p2 = pt2.Add(pushVector * offset).Add(item.TranslationFromZeroXAxis);

                        // Keeps the shifted start point from before the header and sill trimming;
                        // the intersection step below uses it as a reference.
                        XYZ itemInitialPosition = p1;

                        //Offset from header and sill
                        TrimmerStartEndDataSetter.GetStartEndPointsForTrimmer(openingHeader, openingSill, item.Item.JoinItemDefinition.TrimmerData.TrimmerType, _doc,
                                                                             segment, _frame, zUp, _intersectManager, 
                                                                             ref p1, ref p2, out bool isSlopedHeaderAdded, out bool isSlopedSillAdded,
                                                                             out double pToAdd2, out double pToAdd3, openingUid, counter, calcDataForTrimmer);


                        // These come from the data set by SetSlopedData, so they are the same for
                        // every item of this opening.
                        bool headerFrameAlreadyExists = _slopedHeaderSillData.HeaderFrameExists;
                        bool sillFrameAlreadyExists = _slopedHeaderSillData.SillFrameExists;

                        // A second adjustment that can move p1 and p2 to meet other elements.
                        // Whether a trimmer that supports the header joins the top plate is
                        // decided by the connection's own flag.
                        TrimmerStartEndDataSetter.GetStartEndPointForTrimmerIntersectsToOtherElements(item.Item.JoinItemDefinition.TrimmerData.TrimmerType, segment,
                                       openingUid, zUp, counter, headerFrameAlreadyExists, sillFrameAlreadyExists, _slopedHeaderSillData.StandartHeaderIsSloped,
                                       _slopedHeaderSillData.StandartSillIsSloped, ref p1, ref p2, itemInitialPosition, openingHeader,_doc, _frame, 
                                       customConnection.ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints);


                        //this is for case where custom joins are specified in form of translation from 0,0,0 to position of the element origin point (for example rsw triangle)
                        p1 = p1.Add(item.TranslationFromXAxisToYAxis);
                        // This translation is added after all trimming, so it shifts the finished
                        // stud instead of changing how its ends are found.
                        p2 = p2.Add(item.TranslationFromXAxisToYAxis);

                        Curve thisCurve = LineUtils.NewLineBound(p1, p2);


                        // The slot at counter can be empty; a null beam leads to creation below.
                        var beam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter].GetBeam(_doc);

                        // Locked beams are left completely untouched, but counter still advances
                        // so that later items keep their slots.
                        if (!BeamCreator.IsBeamLocked(beam))
                        {
                            bool disallowJoins = _frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
                            // The length left after taking half of each end flange. For example, a
                            // 2.5 line with pToAdd2 = 0.2 and pToAdd3 = 0.4 gives 2.5 - 0.1 - 0.2
                            // = 2.2.
                            double topFlange = thisCurve.GetLength() - pToAdd3 / 2.0 - pToAdd2 / 2.0;
                            

                            // Studs below the trimmer minimum are not placed; the else branch
                            // removes the element in this slot instead.
                            var isShorterThanMinimalDistance = topFlange < _frame.CommonWallFrameInfo.ToolsSettings.GetMinimalDistanceWithDeleteSetting(StudType.TrimmerStud);

                            if (!isShorterThanMinimalDistance)
                            {
                                if (!BeamCreator.IsBeamLocked(beam))
                                {
                                    if (beam != null)
                                    {
                                        // An existing beam is moved to the new curve and keeps its
                                        // identity.
                                        UtilsWallPlus.AssignLocationCurve(beam, thisCurve, item.Symbol.Symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                                    }
                                    else
                                    {
                                        beam = BeamCreator.CreateBeam(_frame.GetCreateBeamData(), _frameHost.UniqueId,
                                            _doc, item.Symbol.Symbol, _frameHostLevel, thisCurve, disallowJoins, false, openingUid);

                                        // The new element is wrapped together with the previous
                                        // slot entry, and the result replaces it.
                                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter] = new FramingBeam(beam, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter]);
                                    }
                                }

                                if (beam != null)
                                {
                                   
                                    BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), false, null);
                                    // Rotate90 items turn about the frame normal. All other items
                                    // use the right-side rotate type, which may ask for a
                                    // minus-sign slope later.
                                    bool rotate180 = item.Item.JoinItemDefinition.Rotate180;

                                    // Stays false for Rotate90 items; otherwise it takes the
                                    // result of the right-side rotation. Later steps reuse it for
                                    // the roof slope and for the stored slot setting.
                                    bool rotateWithMinusY = false;

                                    //Option to rotate a beam along profile XAxis
                                    if (item.Item.JoinItemDefinition.Rotate90)
                                    {
                                        //Rotate beay by 90 degrees
                                        //Pushed to side of the trimmer studs needs to be rotate 180 degrees
                                        XYZ baseVec = _frameManager.Frame.CommonWallFrameInfo.FrameV.Normal.Negate();
                                        // Walls rotate about the negated frame normal. Other hosts
                                        // pass the normal itself, because baseVec is negated
                                        // again.
                                        if (GLOBAL_STATE.IsWall())
                                        {
                                            UtilsWallPlus.RotateBeamY(_frame.Get180(), null, beam, item.Item.JoinItemDefinition.Rotate180, baseVec);
                                        }
                                        else
                                        {
                                            DataClasses.DefaultConfig.CommonTypeInfoBase.RotateBeamRevit(_frame.GetCreateBeamData(), beam as FamilyInstance,
                                                                        baseVec.Negate(), item.Item.JoinItemDefinition.Rotate180, null);
                                        }
                                    }
                                    else
                                    {
                                        //This will rotate studs that are not custom Joins or custom connections
                                        rotateWithMinusY = DataClasses.DefaultConfig.CommonTypeInfoBase.RotateByRightSideRotateType(_frame, beam as FamilyInstance, 
                                                                    segment.Side, rotate180);
                                    }

                                    //Revit version 2022 and later creates errors when custom connection studs are rotated 180
                                    CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                                    // The row and 180-rotation parameters are written after the
                                    // rotation above.
                                    BeamCreator.SetRotatedParametersSpecialCase180(beam, item);

                                    // Only split sill-to-header trimmers get a start join. The
                                    // tool flag picks the top-most sill beam or the bottom-most
                                    // one, and the join is stored with a zero point.
                                    if (item.Item.JoinItemDefinition.TrimmerData.TrimmerType == TrimmerType.SplittedSillToHeader)
                                    {
                                        if (TrimmerTypeUtils.TrimmerConnectsToClosestElementsWhenSplitedSillHeader)
                                        {
                                            //Case where the trimmer stud connecter between sill and header of another opening
                                            var closestSill = openingSill.Sill.GetMostTopSillBeam(_doc);
                                            // When no sill beam is found, JoinstoOnStart keeps its
                                            // earlier value.
                                            if (closestSill != null)
                                            {
                                                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter].JoinstoOnStart = new ElementUtils.StorageClasses.PointAndElement(XYZ.Zero, closestSill);
                                            }
                                        }
                                        else
                                        {
                                            //Case where the trimmer stud connecter between sill and header of another opening
                                            var closestSillFromBottom = openingSill.Sill.GetMostBottomSillBeam(_doc, true);

                                            if (closestSillFromBottom != null)
                                            {
                                                segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter].JoinstoOnStart = new ElementUtils.StorageClasses.PointAndElement(XYZ.Zero, closestSillFromBottom);
                                            }
                                        }

                                    }

                                    // The flange values are the same amounts subtracted in the
                                    // length check above.
                                    BeamCreator.SetBottomFlange(beam, pToAdd2);
                                    BeamCreator.SetTopFlange(beam, pToAdd3);

                                    // && binds tighter than ||, so this is true when a sloped sill
                                    // was added, or when the slot has no start join and the
                                    // trimmer type connects to the bottom frame by default.
                                    var topNotConnected = isSlopedSillAdded || segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter].JoinstoOnStart == null
                                                && item.Item.JoinItemDefinition.TrimmerData.TrimmerType.IsTrimmerByDefaultConnectingToBottomFrame();
                                    // In the same way, this is true when a sloped header was
                                    // added, or when there is no end join and the type connects to
                                    // the top frame by default.
                                    var bottomNotConnected = isSlopedHeaderAdded || segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter].JoinstoOnEnd == null
                                                && item.Item.JoinItemDefinition.TrimmerData.TrimmerType.IsTrimmerByDefaultConnectingToTopFrame();


                                    // The item's ExtendEnds settings are passed on with null-safe
                                    // access, so a missing definition passes null instead of
                                    // failing.
                                    BeamCreator.SetRoofSlope(beam, segment, _frame, item?.Item?.JoinItemDefinition?.ExtendEnds, 
                                                topNotConnected, bottomNotConnected, null, null, rotateWithMinusY, false, true);

                                    // Stores the minus-sign choice on the slot, keeping it with
                                    // that slot's beam.
                                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter].SetSetting("setTopBottomSlopeWithMinusSign", rotateWithMinusY);


                                    // Applies the top-opening slope and flange to this stud; here
                                    // it runs after the roof slope.
                                    OpeningUpdater.SetTopSlopeAndFlangeForTopOpening(openingHeader, beam, segment.ProfileCurve.FramingBeamsMngr.FramingBeams[counter], _frame, false);

                                    // Registers the stud with the shared overlay manager under
                                    // this opening's uid.
                                    OpeningUpdater.OverlayManagerSingelton.Add(beam, StudType.TrimmerStud, openingUid);

                                    // Writing the left/right side onto the beam is optional and
                                    // controlled by a tool setting.
                                    if (_frame.CommonWallFrameInfo.ToolsSettings.WriteLeftRightToRightSideRotateType)
                                    {
                                        VerticalFrameSegment.SetSideParameterToBeam(beam, segment.Side);
                                    }
                                }
                            }
                            else
                            {
                                // Deletes the short stud's element; the slot entry in FramingBeams
                                // is left in place.
                                DocumentUtils.DeleteElement(beam);
                                beam = null;
                            }


                        }

                        // Advances for every item, including locked and deleted ones, so counter
                        // stays equal to the item's slot index.
                        counter++;
                    }

                    //Refresh joins in case something changed
                    segment.ProfileCurve.RefreshB(_doc);
                    // Runs once per side after the join refresh, using the same connection
                    // definition as the loop.
                    CustomJoinUpdaterUtils.SetBuildInPlaceParameter(segment, _doc, customConnection);
                }
            }
            catch
            {
            }

        }


    }
}
