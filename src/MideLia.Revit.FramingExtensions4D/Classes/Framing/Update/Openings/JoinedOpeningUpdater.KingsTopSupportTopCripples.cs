/*
 * Builds and refreshes the framing above a joined opening: the top support headers shared between
 * its openings, the king studs on its two outer sides, and its top cripple studs.
 * CreateUpdateOpeningTopSupportHeader computes the needed shared header pool, merges it into the
 * pool stored on the joined opening, positions each header and frames it through
 * CreateUpdateOpeningHeader. CreateUpdateKing places the kings on the outer in-between lines and
 * can rerun the trimmer update afterwards. CreateUpdateTopCrippleStuds trims the stored cripple
 * managers to the needed count, then frames each cripple set and adds the new cripples to
 * _topCripplesFroBottomCrippleAllign. The bool methods return true only when the user stops the
 * progress bar; an exception ends them with false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.ProgressBar;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.JoinedOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopSupportHeader;
using MideLia.Revit.FramingExtensions4D.Classes.ImportExport;
using MideLia.Revit.FramingExtensions4D.Classes.InBetweenLogic.LineLogic;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.FrameExtentions;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public partial class JoinedOpeningUpdater : InBetweenBase
    {
        /// <summary>
        /// Frames one header from its top segment when that segment can connect to the wall
        /// profile, and deletes the header's framing otherwise. The top cripple data is not a
        /// parameter: a callback reads it later from the _jOpening field, so that field must be set
        /// before this runs.
        /// </summary>
        public void CreateUpdateOpeningHeader(string openingUid, StudType headerStudType, OpeningHeader header, SharedSegmentAndHeaderSimple customHeader)
        {
            try
            {
                FrameOpeningSegment topSegment = header.TopSegment;
                XYZ startPoint = topSegment.ProfileCurve.GetStartPoint();
                XYZ endPoint = topSegment.ProfileCurve.GetEndPoint();
                // BottomToTop is kept as the header normal when the top segment's curve is not a
                // line.
                XYZ normal = _frameVectors.BottomToTop;
                var topSegmentCurveLine = topSegment.ProfileCurve.GetCurve() as Line;
                if (topSegmentCurveLine != null)
                {
                    // The segment direction crossed with the frame normal gives a vector
                    // perpendicular to the header. It is negated when it does not point to the
                    // BottomToTop side, so the normal always faces up.
                    normal = topSegmentCurveLine.Direction.CrossProduct(_frameVectors.Normal);
                    if (!VectorUtils.IsVectorPointingToSide(normal, _frameVectors.BottomToTop))
                    {
                        normal = normal.Negate();
                    }
                }

                // The connection test starts from the segment's midpoint and checks both end
                // points along BottomToTop.
                bool pointsPositionConnectsToWall = FrameOpeningUtils.CanPointsConnectToProfileByDirection(_intersectManager, PointUtils.GetMiddlePoint(startPoint, endPoint), startPoint, endPoint, _frameVectors.BottomToTop);

                if (pointsPositionConnectsToWall)
                {
                    CustomHeaderFramer customHeaderFramer = new CustomHeaderFramer(_wallFramingManager, headerStudType);
                    
                    // Resizes the segment's beams to the total beam count of the custom header
                    // definition before the header is updated.
                    UtilsWallPlus.RemoveAddSegmentFramingBeams(topSegment, customHeaderFramer.GetCustomHeader(customHeader).Definition.GetTotalBeamCount(), _wallFramingManager.FrameHost.Document);
                   
                    // The distance mapping is the identity, so distances pass through unchanged.
                    // The left and right connections come from the shared segment, and the top
                    // cripple data is only computed when the framer calls the last callback.
                    customHeaderFramer.CreateUpdateCustomHeader(customHeaderFramer.GetCustomHeader(customHeader), startPoint, normal, endPoint, topSegment, normal,
                       new HorOpeningElementConnectionData { Connection = customHeader.SharedSegment.LeftConnection},
                        new HorOpeningElementConnectionData{Connection = customHeader.SharedSegment.RightConnection},
                        openingUid,true, distance=>{ return distance; }, () => {
                            return GetTopCrippleData(_jOpening, customHeader);});

                    // Registers every beam of the segment with the overlay manager under the given
                    // stud type and opening uid.
                    if(topSegment?.ProfileCurve!=null)
                        topSegment.GetAllBeams(_doc).ForEach(x =>
                        {
                            OpeningUpdater.OverlayManagerSingelton.AddSillHeader(x, headerStudType, openingUid);
                        });
                }
                else
                {
                    FrameDeleter.Delete(header, _doc);
                }
            }
            catch (Exception ex)
            {
            }
        }


        /// <summary>
        /// Builds the pool of top support headers the joined opening needs, with each shared
        /// segment carrying its own configuration. When the opening already stores a pool, the
        /// stored entries are updated from the new data and the stored pool is returned in place of
        /// the new one.
        /// </summary>
        private SharedHeadersSimple GetNewOrUpdatedSharedTopSupportHeaders(JoinedFrameOpening jOpening, StudType headerStudType)
        {
            var sharedDatabase = _calculationModel.CalculateHeaderPool(_doc, headerStudType);

            var needed = new SharedHeadersSimple();

            foreach (var sharedHeader in sharedDatabase.SharedSegments)
            {
                DefaultOpeningFrameInfoBase currentConfiguration = GetTopSupportHeaderConfig(jOpening, sharedHeader);

                needed.AddSharedSegment(sharedHeader, null, currentConfiguration, _doc, _frame.CommonWallFrameInfo.FrameV, _frame.GetCurrentLayerWidth());
            }

            if (jOpening.TopSupportPool != null)
            {
                //update geometry

                needed = CreateUpdateOpeningTopSupportHeader(jOpening, jOpening.TopSupportPool.SharedSegments, needed);
            }

            return needed;
        }

        public DefaultOpeningFrameInfoBase GetTopSupportHeaderConfig(JoinedFrameOpening jOpening,
            SharedOpeningSegmentWithInBetweens headerSegment)
        {
            FrameOpening tempbiggest = jOpening.FindBiggestOpening(headerSegment.SharedSegment.SharedBetween);
            var tempDefaultSettings = tempbiggest.OpeningSettings;

            if (_frame.CommonWallFrameInfo.ToolsSettings.SelectTopSupportConfigurationByCombinedJoinedOpeningWidth)
            {
                double openingWidth = headerSegment.GetOriginalLine(_frameVectors).ApproximateLength;
                FrameConfigurationData frameConfigurationData = _frame.GetFrameConfigurationData(_frameHost,WallOpeningType.Window);
                var topSupportConfig = _frame.DefaultFrameInfo.GetDefaultOpeningFramingSettings(frameConfigurationData, tempbiggest,
                    _doc, openingWidth);

                if (topSupportConfig != null)
                {
                    tempDefaultSettings = topSupportConfig;
                }
            }

            return tempDefaultSettings;
        }
        /// <summary>
        /// Returns true when the user cancels; in that case the new pool is not stored on the
        /// joined opening.
        /// </summary>
        private bool CreateUpdateOpeningTopSupportHeader(JoinedFrameOpening jOpening, OpeningSymbols openingSymbols, StudType headerStudType)
        {
            try
            {
                var needed = GetNewOrUpdatedSharedTopSupportHeaders(jOpening, headerStudType);

                foreach (SharedSegmentAndHeaderSimple sharedSegment in needed.SharedSegments)
                {
                    // worksUphill is always true here.
                    bool worksUphill = true;
                    var baseLine = sharedSegment.Header.TopSegment.ProfileCurve.GetLine();
                    // Swaps the ordinary header extents for the top support header extents. The
                    // line is first shortened on each side by that side's distance to stop plus
                    // its lengthening, then lengthened by the top support header values. With a
                    // left side of 0.1 + 0.05 removed and 0.2 + 0 added, the left end moves out by
                    // 0.05.
                    baseLine = LineUtils.LengthenLine(baseLine, -(sharedSegment.SharedSegment.LeftDistanceToStop + sharedSegment.SharedSegment.LeftLengthened), -(sharedSegment.SharedSegment.RightDistanceToStop + sharedSegment.SharedSegment.RightLengthened));
                    baseLine = LineUtils.LengthenLine(baseLine, sharedSegment.SharedSegment.TopSupportHeaderLeftDistanceToStop + sharedSegment.SharedSegment.TopSupportHeaderLeftLengthened, sharedSegment.SharedSegment.TopSupportHeaderRightDistanceToStop + sharedSegment.SharedSegment.TopSupportHeaderRightLengthened);

                    var topSupport = new TopSupportHeaderManager(_wallFramingManager, worksUphill, baseLine);
                    topSupport.CalaculateHeaderPosition(sharedSegment);
                    CreateUpdateOpeningHeader(jOpening.OpeningUid, StudType.TopSupportHeaderStud, sharedSegment.Header, sharedSegment);
                    // Returning here skips the assignment below, so TopSupportPool keeps its
                    // previous value.
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;
                }

                // The pool is stored only after every header has been framed.
                jOpening.TopSupportPool = needed;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Merges the needed headers into the stored list by index, keeping the stored objects and
        /// their existing beams. The caller passes jOpening.TopSupportPool.SharedSegments, so every
        /// change here lands in the stored pool.
        /// </summary>
        private SharedHeadersSimple CreateUpdateOpeningTopSupportHeader(JoinedFrameOpening jOpening, List<SharedSegmentAndHeaderSimple> sharedSegments, SharedHeadersSimple needed)
        {
            
                // An empty stored list skips the merge, and the new pool is returned as is.
                if (sharedSegments.Any())
                {
                    if (sharedSegments.Count() != needed.SharedSegments.Count)
                    {
                        // With 3 stored and 2 needed, the beams of stored entry 2 are deleted from
                        // the document and then that entry is removed from the list.
                        if (sharedSegments.Count > needed.SharedSegments.Count)
                        {
                            //remove from wall
                            int startRemoveFrom = needed.SharedSegments.Count;
                            int toRemove = sharedSegments.Count - needed.SharedSegments.Count;
                            for (var i = startRemoveFrom; i < sharedSegments.Count; i++)
                            {
                                DocumentUtils.DeleteElements(sharedSegments[i].Header.GetAllBeams(_doc, true), _doc);
                            }

                            sharedSegments.RemoveRange(startRemoveFrom, toRemove);
                        }
                        else
                        {
                            // With 1 stored and 3 needed, needed entries 1 and 2 are appended, so
                            // those entries come from the new pool.
                            int alreadyHave = sharedSegments.Count;

                            int toAdd = needed.SharedSegments.Count - sharedSegments.Count;
                            sharedSegments.AddRange(needed.SharedSegments.GetRange(alreadyHave, toAdd));
                        }
                    }

                    // Copies the segment data and header settings into each kept entry. Index i
                    // pairs the two lists, which now have the same length.
                    for (int i = 0; i < sharedSegments.Count; i++)
                    {
                        sharedSegments[i].SharedSegment = needed.SharedSegments[i].SharedSegment;
                        // Moves the header's top segment onto the line of its updated shared
                        // segment.
                        sharedSegments[i].Header.TopSegment.ProfileCurve.SetCurve(sharedSegments[i].SharedSegment.SharedSegment.Segment.ProfileCurve.GetLine());
                        sharedSegments[i].Doc = needed.SharedSegments[i].Doc;
                        sharedSegments[i].Fv = needed.SharedSegments[i].Fv;
                        sharedSegments[i].CurrentLayerWidth = needed.SharedSegments[i].CurrentLayerWidth;
                        sharedSegments[i].SetHeaderSettings(needed.SharedSegments[i].HeaderSettings);
                    }
                    // Returns the stored pool, which now holds the merged entries.
                    needed = jOpening.TopSupportPool;
                }
                return needed;
            
        }

        /// <summary>
        /// The left king follows the right line of the first in-between and the right king follows
        /// the left line of the last one. Returns true only when the user cancels.
        /// </summary>
        private bool CreateUpdateKing(JoinedFrameOpening jOpening)
        {
            Line leftLine = _inBetweens.First().InBetween.Right.Line.GetLine();
            Line rightLine = _inBetweens.Last().InBetween.Left.Line.GetLine();

            CustomKingType leftKingSettingsArgument = jOpening.GetKingSettings(FrameSide.Left, _frame, _frameHost);
            CustomKingType rightKingSettingsArgument = jOpening.GetKingSettings(FrameSide.Right, _frame, _frameHost);

            CustomTrimmerType leftCustomTrimmerArgument = jOpening.GetTrimmerSettings(FrameSide.Left, _frame, _frameHost);
            CustomTrimmerType rightCustomTrimmerArgument = jOpening.GetTrimmerSettings(FrameSide.Right, _frame, _frameHost);

            // A new manager gets one king segment using the first symbol of its definition. An
            // existing manager only has its segment moved and its settings replaced.
            if (jOpening.LeftKingManager == null) //it is null if there was none left
            {
                jOpening.LeftKingManager = new KingStudManagerWithCustomBlock(1, leftKingSettingsArgument);

                VerticalFrameSegment leftKing = new VerticalFrameSegment(leftLine, 0, FrameSide.Left, leftKingSettingsArgument.CustomKingTypeLeft.Definition.GetFirstSymbol(_doc,_coreLayerWidth));

                jOpening.LeftKingManager.LeftStuds.Segments.Add(leftKing);
            }
            else
            {
                jOpening.LeftKingManager.GetLeftSegment().ProfileCurve.SetCurve(leftLine);
                jOpening.LeftKingManager.CustomKingType = leftKingSettingsArgument;
            }

            if (jOpening.RightKingManager == null) //it is null if there was none left
            {
                jOpening.RightKingManager = new KingStudManagerWithCustomBlock(1, rightKingSettingsArgument);

                VerticalFrameSegment rightKing = new VerticalFrameSegment(rightLine, 0, FrameSide.Right, rightKingSettingsArgument.CustomKingTypeRight.Definition.GetFirstSymbol(_doc,_coreLayerWidth));

                // Both the right and the left manager keep their king segment in LeftStuds, and
                // GetLeftSegment reads it back on either side.
                jOpening.RightKingManager.LeftStuds.Segments.Add(rightKing);
            }
            else
            {
                jOpening.RightKingManager.GetLeftSegment().ProfileCurve.SetCurve(rightLine);
                jOpening.RightKingManager.CustomKingType = rightKingSettingsArgument;
            }

            // Each king manager is tied to the outermost opening on its side.
            jOpening.LeftKingManager.AttachedToOpeningUid = jOpening.GetMostLeftOpening().OpeningInfo.OpeningUID;
            jOpening.RightKingManager.AttachedToOpeningUid = jOpening.GetMostRightOpening().OpeningInfo.OpeningUID;

            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;


            // The handler is created before the kings are updated so it can fix horizontal
            // elements afterwards.
            var deletedElementsHandler = DeletedVerticalOpeningElementsManagerFactory.Create(_wallFramingManager,jOpening);

            KingUpdater kingUpdater = new KingUpdater(_frameHost, _frame, jOpening.OpeningUid, _frameHostLevel, _intersectManager, _wallFramingManager,deletedElementsHandler);

            // The left kings are built toward negated LeftToRight, away from the opening. Their
            // offset is the trimmer offset width plus the king manager's additional offset.
            kingUpdater.CreateUpdateKingStudsBySide(leftKingSettingsArgument.CustomKingTypeLeft,
                jOpening.LeftKingManager.GetLeftSegment(),
                _frameVectors.LeftToRight.Negate(),
                (jOpening.LeftTrimmerManager.GetOffsetWidth(FrameSide.Left)) +
                jOpening.LeftKingManager.GetAdditionalOffset(FrameSide.Left), FrameSide.Left);

            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;

            kingUpdater.CreateUpdateKingStudsBySide(rightKingSettingsArgument.CustomKingTypeRight,
                jOpening.RightKingManager.GetLeftSegment(),
                _frameVectors.LeftToRight,
                (jOpening.RightTrimmerManager.GetOffsetWidth(FrameSide.Right)) +
                jOpening.RightKingManager.GetAdditionalOffset(FrameSide.Right), FrameSide.Right);
            try
            {
                // The trimmer update runs again only when horizontal elements were fixed and a
                // trimmer type asks to connect to the top plate.
                bool horizontalElementsWereFixed = deletedElementsHandler.FixHorizontalElements();

                bool haveToRunTrimmerUpdate =
                    horizontalElementsWereFixed &&
                    (leftCustomTrimmerArgument.CustomTypeLeft
                         .ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints ||
                     rightCustomTrimmerArgument.CustomTypeLeft
                         .ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints);

                if (haveToRunTrimmerUpdate)
                    CreateUpdateTrimmer(jOpening);
                   
            }
            catch
            {
            }

            return false;
        }


        /// <summary>
        /// Frames each top cripple set of the joined opening. The cripples it creates are added to
        /// _topCripplesFroBottomCrippleAllign, which keeps what earlier calls added. Returns true
        /// only when the user cancels.
        /// </summary>
        public bool CreateUpdateTopCrippleStuds(JoinedFrameOpening jOpening)
        {
            try
            {
               List<TopCripleCreationData> topCripplesData = GetTopCrippleCreationData(jOpening);

                // The manager list is trimmed before the loop, so the indexes used below stay
                // within the needed count.
                InitTopCrippleManagers(jOpening, topCripplesData);

                int index = 0;
                foreach (TopCripleCreationData topCripleCreationData in topCripplesData)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return true;

                    // index is the position of the current creation data and counts up by one for
                    // each pass.
                    PrepareForTopCripleCreation(jOpening, topCripleCreationData, index, out var widthForCripple, out var familySymbol, out var topCrippleStudManager, out var crippleArgument);

                    index++;

                    // Diagonal managers first get their start index and part lengths from the
                    // available width, then are framed by the diagonal updater.
                    if (topCrippleStudManager.DiagonalPlacingCripple)
                    {
                        TopCrippleUpdater topCrippleUpdater = TopCrippleUpdater.GetTopCrippleUpdater(_frameHost, _frame, null, _intersectManager, _frameHostLevel, familySymbol, topCripleCreationData.Header, topCrippleStudManager);

                        int startPointindex = topCrippleStudManager.CalculateTopDiagonalData(widthForCripple,out double startPoint, out double endPointPartLength); 

                        var newTopCripples = topCrippleUpdater.CreateUpdateTopCrippleBySideDiagonal(startPointindex, topCrippleStudManager.GetLeftSegment(), _frameVectors.LeftToRight, endPointPartLength, startPoint, _verticalSegmenstForCripples, Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value, widthForCripple, jOpening.OpeningUid, new OffsetInfo());
                        _topCripplesFroBottomCrippleAllign.AddRange(newTopCripples);
                    }
                    else
                    {
                        // Each step of the chain may be null; customerConfig is null when any step
                        // is missing or the type list is empty.
                        var customerConfig = topCripleCreationData?.BiggestOpeningInThisVirtualJoin?.OpeningSettings?.TopTrimmerLayeredTypes?.Types?.FirstOrDefault();

                        TopCrippleUpdaterCustom topCrippleUpdater = new TopCrippleUpdaterCustom(_wallFramingManager, OpeningUpdater.OverlayManagerSingelton, null, _intersectManager, topCripleCreationData.Header, topCrippleStudManager, jOpening.OpeningUid, 0, _verticalSegmenstForCripples, Frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value, new List<VerticalFrameSegment>(),customerConfig);

                        var newTopCripples = topCrippleUpdater.CreateUpdateTopCrippleBySide(crippleArgument);
                        _topCripplesFroBottomCrippleAllign.AddRange(newTopCripples);
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Creates an empty manager list when there is none; otherwise it only shrinks the list and
        /// never adds to it. With 4 managers and 2 creation data, the beams of managers 2 and 3 are
        /// deleted from the document, then those two managers are removed.
        /// </summary>
        private void InitTopCrippleManagers(JoinedFrameOpening jOpening, List<TopCripleCreationData> topCripplesData)
        {
            if (jOpening.TopCrippleManagers == null)
                jOpening.TopCrippleManagers = new List<CrippleStudManager>();
            else
            {
                int numberToHaveMost = topCripplesData.Count;

                if (jOpening.TopCrippleManagers.Count > numberToHaveMost)
                {
                    int startIndex = numberToHaveMost;
                    int numberToRemove = jOpening.TopCrippleManagers.Count - startIndex;
                    for (int i = startIndex; i < jOpening.TopCrippleManagers.Count; i++)
                    {
                        DocumentUtils.DeleteElements(jOpening.TopCrippleManagers[i].GetAllBeams(_doc).ToList(), _doc);
                    }

                    jOpening.TopCrippleManagers.RemoveRange(startIndex, numberToRemove);
                }
            }
        }
    } 
}
