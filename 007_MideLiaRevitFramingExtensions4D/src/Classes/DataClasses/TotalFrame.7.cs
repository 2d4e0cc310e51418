using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Geometry;
using MideLia.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>
        /// Получение линий горизонтальных элементов для подсчета набивки
        /// </summary>
        public List<LineBeamAndSegmentUID> GetHorizontalLinesAndBeams(Document doc, bool includeAdditionalHorizonalNogging = false, bool includeTopBottomPads = false, bool includeLineIfNoBeam = false, bool includeOpenings = true)
        {
            // Items are appended in a fixed order: openings first, then nogging managers, then
            // plates, uncut bottom plate segments, additional elements and finally pads and
            // covers. Any failure in a block drops only that block, so the returned list may be
            // partial but never null.
            List<LineBeamAndSegmentUID> horizontal = new List<LineBeamAndSegmentUID>();
            try
            {
                /*openings*/
                #region...openingsBeams...
                try
                {
                    // Openings are skipped entirely when includeOpenings is false, even if the
                    // frame has openings.
                    if (HasFrameOpenings() && includeOpenings)
                    {
                        foreach (FrameOpening op in FrameOpenings)
                        {
                            #region = = =Horizontal Bbeams for different kind of BeamGroups = = =
                            if (op != null)
                            {

                                #region = = =Opening = = =
                                if (op.OpeningHeader != null)
                                {
                                    try
                                    {
                                        //Get all beams
                                        List<FamilyInstance> allBeams = op.OpeningHeader.GetAllBeams(doc, true);
                                        // When a header has no beams, a line built from the
                                        // opening's top curve with both offsets can stand in for
                                        // it, but only if includeLineIfNoBeam is set. Such entries
                                        // carry a null beam.
                                        if (allBeams.Any())
                                        {
                                            foreach (FamilyInstance fam in allBeams)
                                            {
                                                horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), op.OpeningHeader.TopSegment.UID, fam, StudType.HeaderStud));
                                            }
                                        }
                                        else if (includeLineIfNoBeam)
                                        {
                                            Autodesk.Revit.DB.Line line = op.OpeningInfo.GetTopCurveWithBothOpeningOffsets(CommonWallFrameInfo.FrameV, op);
                                            if (line != null)
                                            {
                                                horizontal.Add(new LineBeamAndSegmentUID(line, op.OpeningHeader.TopSegment.UID, null, StudType.HeaderStud));
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                #endregion

                                #region = = =Support Header = = =
                                if (op.TopSupportHeader != null)
                                {
                                    try
                                    {
                                        //Get all beams
                                        List<FamilyInstance> allBeams = op.TopSupportHeader.GetAllBeams(doc, true);
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            // Support header beams carry no stud type, unlike
                                            // headers and sills.
                                            horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), op.TopSupportHeader.TopSegment.UID, fam));
                                        }
                                    }
                                    catch { }
                                }
                                #endregion

                                #region = = =Header Frame = = =
                                if (op.HeaderFrame != null)
                                {
                                    try
                                    {
                                        System.Collections.Generic.List<BottomProfileSegment> sgmntsList = op.HeaderFrame.GetAllSegments();
                                        foreach (ProfileSegment sgmnt in sgmntsList)
                                        {
                                            //Get all beams
                                            List<FamilyInstance> allBeams = sgmnt.GetAllBeams(doc);
                                            foreach (FamilyInstance fam in allBeams)
                                            {
                                                horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), sgmnt.UID, fam, StudType.HeaderFrameBottom));
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                #endregion

                                #region = = =Sill Frame = = =
                                if (op.SillFrame != null)
                                {
                                    try
                                    {
                                        System.Collections.Generic.List<BottomProfileSegment> sgmntsList = op.SillFrame.GetAllSegments();
                                        foreach (ProfileSegment sgmnt in sgmntsList)
                                        {
                                            //Get all beams
                                            List<FamilyInstance> allBeams = sgmnt.GetAllBeams(doc);
                                            foreach (FamilyInstance fam in allBeams)
                                            {
                                                horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), sgmnt.UID, fam, StudType.SillFrameBottom));
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                #endregion

                                #region = = =Sill= = =
                                if (op.HasSills())
                                {
                                    try
                                    {
                                        //Get all beams
                                        List<FamilyInstance> allBeams = op.OpeningSill.GetAllBeams(doc, true);

                                        // Mirrors the header case: with no sill beams, the
                                        // opening's bottom curve may stand in when
                                        // includeLineIfNoBeam is set.
                                        if (allBeams.Any())
                                        {
                                            foreach (FamilyInstance fam in allBeams)
                                            {
                                                horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), op.OpeningSill.BottomSegment.UID, fam, StudType.SillStud));
                                            }
                                        }
                                        else if (includeLineIfNoBeam)
                                        {
                                            Autodesk.Revit.DB.Line line = op.OpeningInfo.GetBottomCurveWithBothOpeningOffsets(CommonWallFrameInfo.FrameV, op);
                                            if (line != null)
                                            {
                                                horizontal.Add(new LineBeamAndSegmentUID(line, op.OpeningSill.BottomSegment.UID, null, StudType.SillStud));
                                            }
                                        }
                                    }
                                    catch { }
                                }
                                #endregion

                                #region...for join openings...
                                // Joined openings add the beams of their shared sills, headers and
                                // top supports. This block has no try of its own, so one failure
                                // here stops every remaining opening, not just this one.
                                if (op.IsJoinedOpening())
                                {
                                    #region...sill pool...
                                    foreach (SharedSegmentAndSill pair in op.JoinedOpening.SillPool.SharedSegments)
                                    {
                                        List<FamilyInstance> allBeams = pair.Sill.GetAllBeams(doc, true);
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), pair.Sill.BottomSegment.UID, fam));
                                        }
                                    }
                                    #endregion

                                    #region...header pool...
                                    foreach (SharedSegmentAndHeader pair in op.JoinedOpening.HeaderPool.SharedSegments)
                                    {
                                        List<FamilyInstance> allBeams = pair.Header.GetAllBeams(doc, true);
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), pair.Header.TopSegment.UID, fam));
                                        }
                                    }
                                    #endregion

                                    #region...top support pool...
                                    foreach (SharedSegmentAndHeaderSimple pair in op.JoinedOpening.TopSupportPool.SharedSegments)
                                    {
                                        List<FamilyInstance> allBeams = pair.Header.GetAllBeams(doc, true);
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), pair.Header.TopSegment.UID, fam));
                                        }
                                    }
                                    #endregion

                                }
                                #endregion
                            }
                            #endregion
                        }
                    }
                }
                catch { }
                #endregion

                #region...noggings beams...
                /*noggings*/
                GetNoggingManagers().ForEach(nm => NoggingsManagerUtils.GetHozizontalLinesFromNoggingManager(nm, doc, ref horizontal));
                #endregion

                #region...framing beams...
                try
                {
                    /*Top left*/
                    if (TopLeftProfileSegmentGroup?.Segments != null)
                    {
                        try
                        {
                            foreach (ProfileSegment segment in TopLeftProfileSegmentGroup.Segments)
                            {
                                List<FamilyInstance> allBeams = segment.GetAllBeams(doc);
                                foreach (FamilyInstance fam in allBeams)
                                {
                                    horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), segment.UID, fam, StudType.TopStud));
                                }
                            }
                        }
                        catch { }
                    }

                    /* Top right*/
                    if (TopRightProfileSegmentGroup?.Segments != null)
                    {
                        try
                        {
                            foreach (ProfileSegment segment in TopRightProfileSegmentGroup.Segments)
                            {
                                List<FamilyInstance> allBeams = segment.GetAllBeams(doc);
                                foreach (FamilyInstance fam in allBeams)
                                {
                                    horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), segment.UID, fam, StudType.TopStud));
                                }
                            }
                        }
                        catch { }
                    }

                    /*Bottom left*/
                    if (BottomLeftProfileSegmentGroup?.Segments != null)
                    {
                        try
                        {
                            foreach (ProfileSegment segment in BottomLeftProfileSegmentGroup.Segments)
                            {
                                List<FamilyInstance> allBeams = segment.GetAllBeams(doc);
                                foreach (FamilyInstance fam in allBeams)
                                {
                                    horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), segment.UID, fam, StudType.BottomStud));
                                }
                            }
                        }
                        catch { }
                    }

                    /* Bottom right*/
                    if (BottomRightProfileSegmentGroup?.Segments != null)
                    {
                        try
                        {
                            foreach (ProfileSegment segment in BottomRightProfileSegmentGroup.Segments)
                            {
                                List<FamilyInstance> allBeams = segment.GetAllBeams(doc);
                                foreach (FamilyInstance fam in allBeams)
                                {
                                    horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), segment.UID, fam, StudType.BottomStud));
                                }
                            }
                        }
                        catch { }
                    }

                    // Uncut bottom plate segments are gathered separately from the four plate
                    // groups and tagged as bottom studs too.
                    List<ProfileSegment> uncutBottomSegments = GetBottomPlateUnCutSegments();

                    try
                    {
                        foreach (ProfileSegment segment in uncutBottomSegments)
                        {
                            List<FamilyInstance> allBeams = segment.GetAllBeams(doc);
                            foreach (FamilyInstance fam in allBeams)
                            {
                                horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), segment.UID, fam, StudType.BottomStud));
                            }
                        }
                    }
                    catch { }

                    #region...additional elements...
                    try
                    {
                        // Additional horizontal elements are included only on request, and only
                        // elements whose segment has already been created.
                        if (includeAdditionalHorizonalNogging)
                        {
                            if (AdditionalElementsManager?.Horizontal != null)
                            {
                                List<AdditionalElementCreateData> horiz = AdditionalElementsManager.GetAllHorizontal();
                                foreach (AdditionalElementCreateData item in horiz)
                                {
                                    if (item.CreatedSegment != null)
                                    {
                                        List<FamilyInstance> allBeams = item.CreatedSegment.GetAllBeams(doc);
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), item.CreatedSegment.UID, fam, StudType.HorAdditionalElementStud));
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch { }
                    #endregion

                    #region...top and bottom pads...
                    // Bottom pads and top covers are included only when includeTopBottomPads is
                    // set; each side is guarded separately so a failure on one side keeps the
                    // other.
                    if (includeTopBottomPads)
                    {
                        #region...bottom pad...
                        if (BottomPad != null)
                        {
                            if (BottomPad.LeftSegmentGroup != null && BottomPad.LeftSegmentGroup.Segments != null)
                            {
                                try
                                {
                                    foreach (ProfileSegment segment in BottomPad.LeftSegmentGroup.Segments)
                                    {
                                        List<FamilyInstance> allBeams = segment.GetAllBeams(doc);
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), segment.UID, fam, StudType.BottomPad));
                                        }
                                    }
                                }
                                catch { }
                            }

                            if (BottomPad.RightSegmentGroup != null && BottomPad.RightSegmentGroup.Segments != null)
                            {
                                try
                                {
                                    foreach (ProfileSegment segment in BottomPad.RightSegmentGroup.Segments)
                                    {
                                        List<FamilyInstance> allBeams = segment.GetAllBeams(doc);
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), segment.UID, fam, StudType.BottomPad));
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                        #endregion

                        #region...top cover...
                        if (TopCover != null)
                        {
                            if (TopCover.LeftSegmentGroup != null && TopCover.LeftSegmentGroup.Segments != null)
                            {
                                try
                                {
                                    foreach (ProfileSegment segment in TopCover.LeftSegmentGroup.Segments)
                                    {
                                        List<FamilyInstance> allBeams = segment.GetAllBeams(doc);
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), segment.UID, fam, StudType.TopCover));
                                        }
                                    }
                                }
                                catch { }
                            }

                            if (TopCover.RightSegmentGroup != null && TopCover.RightSegmentGroup.Segments != null)
                            {
                                try
                                {
                                    foreach (ProfileSegment segment in TopCover.RightSegmentGroup.Segments)
                                    {
                                        List<FamilyInstance> allBeams = segment.GetAllBeams(doc);
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), segment.UID, fam, StudType.TopCover));
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                        #endregion

                    }
                    #endregion
                }
                catch { }
                #endregion
            }
            catch { }

            return horizontal;
        }

        public FrameConfigurationData GetFrameConfigurationData(FramingHost frameHost, WallOpeningType openingsType = WallOpeningType.Window)
        {
            BearingType brgType = BearingTypeUtilities.GetBearingType(frameHost.ParentHost);

            string GUID = "";
            try
            {
                // The cast yields null when DefaultFrameInfo is not a FrameConfigurationInfo, and
                // reading GUID then throws; the catch leaves GUID as an empty string.
                GUID = ((object)DefaultFrameInfo as FrameConfigurationInfo).GUID;
            }
            catch { }

            FrameConfigurationData res = new FrameConfigurationData(GUID, CommonWallFrameInfo.InitialConfigurationName,
                        this.GetConfigurationType(), brgType, openingsType
                        );
            return res;
        }

        /// <summary>
        /// Fills in only what is missing: an existing manager or existing settings are never
        /// replaced. Both default settings objects are built first, so a failure reading the
        /// default top plate or stud settings leaves the manager untouched.
        /// </summary>
        public void InitAdditionalManagerIfEmpty()
        {
            try
            {
                NoggingInfo nggInfo = new NoggingInfo(DefaultFrameInfo.TopPlateSettings.GetFirstCommonTypeInfoBase(), true, true);
                //Additional Stud:
                MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalVerticalInfo additionalStudsSettings = new MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalVerticalInfo(DefaultFrameInfo.DefaultVerticalStudsInfo);
                if (AdditionalElementsManager == null)
                {
                    AdditionalElementsManager = new AdditionalElementManager()
                    {
                        AdditionalHorizontalElementSettings = new NoggingSettings(nggInfo),
                        AdditionalVerElementSettings = additionalStudsSettings
                    };
                }
                if (AdditionalElementsManager.AdditionalHorizontalElementSettings == null)
                {
                    AdditionalElementsManager.AdditionalHorizontalElementSettings = new NoggingSettings(nggInfo);
                }
                if (AdditionalElementsManager.AdditionalVerElementSettings == null)
                {
                    AdditionalElementsManager.AdditionalVerElementSettings = additionalStudsSettings;
                }
            }
            catch { }
        }

        /// <summary>
        /// Creates the bracing manager from the given defaults when absent, then fills any null
        /// settings; existing settings are kept.
        /// </summary>
        public void InitBracingManagerIfEmpty(DefaultFrameInfo defaultFrameInfo)
        {
            try
            {
                if (BracingManager == null)
                {
                    BracingManager = new BracingManager(defaultFrameInfo.DefaultBracingInfo, defaultFrameInfo.DefaultCornerBracingInfo);
                }
                if (BracingManager.BracingSettings == null)
                {
                    BracingManager.BracingSettings = defaultFrameInfo.DefaultBracingInfo;
                }
                if (BracingManager.CornerBracingSettings == null)
                {
                    BracingManager.CornerBracingSettings = defaultFrameInfo.DefaultCornerBracingInfo;
                }
            }
            catch { }
        }

        /// <summary>
        /// Creates the brace group manager from the given defaults when absent and fills its
        /// settings only if they are null.
        /// </summary>
        public void InitBracingGroupManagerIfEmpty(DefaultFrameInfo defaultFrameInfo)
        {
            try
            {
                if (BracingGroupManager == null)
                {
                    BracingGroupManager = new BraceGroupManager(defaultFrameInfo.DefaultBracingGroupSettings);
                }
                if (BracingGroupManager.Settings == null)
                {
                    BracingGroupManager.Settings = defaultFrameInfo.DefaultBracingGroupSettings;
                }
            }
            catch { }
        }


        /// <summary>
        /// Определение към какому типу бимса относится стойка
        /// </summary>
        public StudType DefineBeamStudType(FamilyInstance beam, bool swapedBy90ClockWise)
        {
            try
            {
                // When the frame is turned 90 degrees clockwise, the right end segment plays the
                // role of the bottom plate and the left end segment the role of the top plate.
                if (swapedBy90ClockWise)
                {
                    if (GetRightEndFrameSegment().GetAllBeams(beam.Document).Any(x => x.UniqueId == beam.UniqueId))
                    {
                        return StudType.BottomStud;
                    }
                    else if (GetLeftEndFrameSegment().GetAllBeams(beam.Document).Any(x => x.UniqueId == beam.UniqueId))
                    {
                        return StudType.TopStud;
                    }
                }
                else
                {
                    if (GetAllBottomPlateBeams(beam.Document, true).Any(x => x.UniqueId == beam.UniqueId))
                    {
                        return StudType.BottomStud;
                    }
                    else if (GetAllTopPlateBeams(beam.Document, true).Any(x => x.UniqueId == beam.UniqueId))
                    {
                        return StudType.TopStud;
                    }
                }
            }
            catch { }
            // A beam that matches neither plate, or any failure during the lookup, gives INVALID.
            return StudType.INVALID;
        }

        /// <summary>
        /// The getCalculatedOffset flag is ignored; both values return the same base offset.
        /// </summary>
        public double GetBottomOffset(bool getCalculatedOffset = true)
        {
            return GetBottomOffsetBase();
        }

        private double GetBottomOffsetBase()
        {
            if (CommonWallFrameInfo.BottomOffsetIsNotOnFramePlane)
            {
                // The offset is measured off the frame plane, so dividing by the cosine of the
                // host slope projects it onto the sloped frame; for example an offset of 1.0 at a
                // slope whose cosine is 0.5 becomes 2.0. SafeCos is used so a slope near 90
                // degrees does not divide by zero.
                return CommonWallFrameInfo.BottomOffset / CommonWallFrameInfo.FrameHostSlope.SafeCos();
            }
            else
            {
                // The offset is used as stored because it already lies in the frame plane.
                return CommonWallFrameInfo.BottomOffset;
            }
        }

        public double GetBottomSlopedOffset()
        {
            return CommonWallFrameInfo.BottomSlopedOffset;
        }

        /// <summary>
        /// The getCalculatedOffset flag is ignored; both values return the same base offset.
        /// </summary>
        public double GetTopOffset(bool getCalculatedOffset = true)
        {
            return GetTopOffsetBase();
        }

        private double GetTopOffsetBase()
        {
            if (CommonWallFrameInfo.TopOffsetIsNotOnFramePlane)
            {
                // Same projection as the bottom offset: a top offset measured off the frame plane
                // is divided by the cosine of the host slope to give its length along the sloped
                // frame.
                return CommonWallFrameInfo.TopOffset / CommonWallFrameInfo.FrameHostSlope.SafeCos();
            }
            else
            {
                return CommonWallFrameInfo.TopOffset;
            }
        }

        public double GetTopSlopedOffset()
        {
            return CommonWallFrameInfo.TopSlopedOffset;
        }

        /// <summary>
        /// Builds a new list on every call from the selected manager collections; with all flags
        /// false the result is empty.
        /// </summary>
        public List<NoggingsManager> GetNoggingManagers(bool standartManagers = true, bool verticalManagers = false, bool cutOpeningManagers = false, bool onlyVerticalSimple = false)
        {
            List<NoggingsManager> res = new List<NoggingsManager>();
            // onlyVerticalSimple adds the vertical managers without the free vertical manager. If
            // verticalManagers is also set, the vertical managers are added twice, so callers that
            // count lines should not set both.
            if (onlyVerticalSimple)
            {
                res.AddRange(VerticalNoggingManagers.Managers);
            }
            if (standartManagers)
            {
                res.AddRange(NoggingManagers.Managers);
            }
            if (verticalManagers)
            {
                res.AddRange(VerticalNoggingManagers.Managers);
                // The free vertical manager is added as a single item even when it is null, so
                // consumers of this list must tolerate a null entry.
                res.Add(VerticalFreeNoggingManager);
            }
            if (cutOpeningManagers)
            {
                res.AddRange(CutOpeningNoggingManagers.Managers);
            }

            return res;
        }

        public double GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(FramingHost frameHost)
        {
            // A part host gives a distance of zero, so its layer is measured from the host's own
            // external side rather than through the main layer offset.
            if (frameHost != null && frameHost.IsPart())
            {
                return 0;
            }
            return this.LayerInfo.MainLayer.DistanceFromExternalToCenter;
        }

        public double GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FramingHost frameHost)
        {
            // Center equals the top distance plus half the main layer width; for example a top
            // distance of 0.1 and a width of 0.2 give 0.2.
            return GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(frameHost) + this.LayerInfo.MainLayer.Layer.Width / 2;
        }

        public double GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer(FramingHost frameHost)
        {
            // Bottom equals the top distance plus the full main layer width; with a top distance
            // of 0.1 and a width of 0.2 this gives 0.3.
            return GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(frameHost) + this.LayerInfo.MainLayer.Layer.Width;
        }

        public bool Get180()
        {
            // For wood walls the rotation is the inverse of the wood formula setting; for other
            // walls the global draw direction setting decides it.
            if (GLOBAL_STATE.IsWoodWall()) //if wood element
            {
                return !CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            }
            return GLOBAL_SETTINGS.ROTATE180_BY_WALL_DRAW_DIRECTION;
        }

        public CreateBeamSettings GetCreateBeamData()
        {
            CreateBeamSettings res = new CreateBeamSettings()
            {
                RotateFacingLeftToRight = Get180(),
                ZJusztification = CommonWallFrameInfo.ToolsSettings.ZJustification.GetRevitZJustification(),
                FrameType = this.GetConfigurationType()
            };

            return res;
        }

        private Autodesk.Revit.DB.Element GetTopCornerRidgeClosestTo(Autodesk.Revit.DB.XYZ point, Document doc)
        {
            try
            {
                // Picks the top ridge beam whose curve midpoint lies nearest to the point,
                // measuring distance along the frame's left-to-right direction. With no ridges
                // FirstOrDefault returns null and the next line throws, which the catch turns into
                // a null result.
                var ridgeGetDistancePair = GetTopRidgeBeams(doc, this).Select(x => new { Ridge = x, Distance = PointUtils.GetDistance(point, x.GetLocationCurveCurve().GetMiddlePointOfCurve(), CommonWallFrameInfo.FrameV.LeftToRight) }).OrderBy(x => x.Distance).FirstOrDefault();
                // Only a ridge closer than 0.3 counts as matching; anything farther returns null.
                if (ridgeGetDistancePair.Distance < 0.3)//*if closest top ridge is closer than default ridges distance
                {
                    return ridgeGetDistancePair.Ridge;
                }
            }
            catch
            {

            }
            return null;
        }
        private Autodesk.Revit.DB.Element GetBottomCornerRidgeClosestTo(Autodesk.Revit.DB.XYZ point, Document doc)
        {
            try
            {
                // Same lookup as the top ridge search but over the bottom ridge beams; an empty
                // set ends in the catch and a null result.
                var ridgeGetDistancePair = GetBottomRidgeBeams(doc, this).Select(x => new { Ridge = x, Distance = PointUtils.GetDistance(point, x.GetLocationCurveCurve().GetMiddlePointOfCurve(), CommonWallFrameInfo.FrameV.LeftToRight) }).OrderBy(x => x.Distance).FirstOrDefault();
                if (ridgeGetDistancePair.Distance < 0.3)//*if closest bottom ridge is closer than default ridges distance
                {
                    return ridgeGetDistancePair.Ridge;
                }
            }
            catch { }
            return null;
        }
    }
}
