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
using MideLia.Revit.FramingExtensions4D.Frame;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        /// <summary>
        /// Получение линий горизонтальных элементов для подсчета набивки
        /// </summary>
        public List<LineBeamAndSegmentUID> GetHorizontalLinesAndBeams(Document doc, bool includeAdditionalHorizonalNogging = false, bool includeTopBottomPads = false, bool includeLineIfNoBeam = false, bool includeOpenings = true)
        {
            // Accumulates every line found. It is returned even when a later step throws, so
            // callers may get only the part collected before the failure.
            List<LineBeamAndSegmentUID> horizontal = new List<LineBeamAndSegmentUID>();
            // The outer catch ends collection for anything not inside an inner try, for example
            // the nogging step below. The list is still returned.
            try
            {
                /*openings*/
                #region...openingsBeams...
                try
                {
                    // Openings are skipped entirely when includeOpenings is false. A failure
                    // anywhere in the opening loop goes to the catch that covers all openings, so
                    // the openings after the failing one are skipped, but noggings and plates are
                    // still collected.
                    if (HasFrameOpenings() && includeOpenings)
                    {
                        foreach (FrameOpening op in FrameOpenings)
                        {
                            #region = = =Horizontal Bbeams for different kind of BeamGroups = = =
                            // Null entries in FrameOpenings are skipped rather than stopping the
                            // loop.
                            if (op != null)
                            {

                                #region = = =Opening = = =
                                // Every header beam is tagged with the header's top segment UID,
                                // not with a UID per beam, and is marked HeaderStud.
                                if (op.OpeningHeader != null)
                                {
                                    // Each opening part has its own try, so a broken header does
                                    // not stop the support header, frames or sills of the same
                                    // opening.
                                    try
                                    {
                                        //Get all beams
                                        List<FamilyInstance> allBeams = op.OpeningHeader.GetAllBeams(doc, true);
                                        // With no placed header beams, the fallback below lets
                                        // callers still measure against the opening's top edge
                                        // before any beam exists.
                                        if (allBeams.Any())
                                        {
                                            foreach (FamilyInstance fam in allBeams)
                                            {
                                                // The line comes from the beam's location curve. The
                                                // segment UID is the one callers use to map the line
                                                // back to the header.
                                                horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), op.OpeningHeader.TopSegment.UID, fam, StudType.HeaderStud));
                                            }
                                        }
                                        else if (includeLineIfNoBeam)
                                        {
                                            // The top curve of the opening, with both opening
                                            // offsets applied in the frame's FrameV axes. It is
                                            // paired with a null beam, so consumers must allow a
                                            // missing FamilyInstance.
                                            Autodesk.Revit.DB.Line line = op.OpeningInfo.GetTopCurveWithBothOpeningOffsets(CommonWallFrameInfo.FrameV, op);
                                            // No line is added when the opening cannot produce a
                                            // top curve.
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
                                // Support header beams are added with no StudType argument. Unlike
                                // the header, there is no fallback line when the support header
                                // has no beams.
                                if (op.TopSupportHeader != null)
                                {
                                    try
                                    {
                                        //Get all beams
                                        List<FamilyInstance> allBeams = op.TopSupportHeader.GetAllBeams(doc, true);
                                        // An empty beam list simply adds nothing.
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            horizontal.Add(new LineBeamAndSegmentUID(fam.GetLocationCurveLineAsCopy(), op.TopSupportHeader.TopSegment.UID, fam));
                                        }
                                    }
                                    catch { }
                                }
                                #endregion

                                #region = = =Header Frame = = =
                                // A header frame can hold several segments. Each beam gets the UID
                                // of its own segment and the HeaderFrameBottom kind.
                                if (op.HeaderFrame != null)
                                {
                                    try
                                    {
                                        // The list holds BottomProfileSegment items, and the loop
                                        // reads them through their ProfileSegment base.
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
                                // Same walk as the header frame, but the beams are marked
                                // SillFrameBottom.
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
                                // A sill is read only when HasSills reports one. Its beams are
                                // tagged with the sill's bottom segment UID and marked SillStud.
                                if (op.HasSills())
                                {
                                    try
                                    {
                                        //Get all beams
                                        List<FamilyInstance> allBeams = op.OpeningSill.GetAllBeams(doc, true);

                                        // Same fallback as the header. With no sill beams and
                                        // includeLineIfNoBeam set, the opening's bottom curve with
                                        // both offsets stands in with a null beam.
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
                                            // A null bottom curve adds nothing.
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
                                // A joined opening keeps shared sills, headers and top supports in
                                // pools. These loops have no try of their own, so a failure here
                                // skips the remaining openings through the outer openings catch.
                                if (op.IsJoinedOpening())
                                {
                                    #region...sill pool...
                                    // Each shared sill contributes its beams under the sill's
                                    // bottom segment UID, with no StudType argument.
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
                                    // Each shared header contributes under the header's top
                                    // segment UID.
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
                                    // The shared top supports are read the same way as the shared
                                    // headers, under their top segment UID.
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
                // The noggings step just above runs outside any inner try, so an exception there
                // reaches the outermost catch and skips everything from here down. Plates, added
                // elements and pads run inside this try.
                try
                {
                    /*Top left*/
                    if (TopLeftProfileSegmentGroup?.Segments != null)
                    {
                        // Each of the four plate groups is in its own try, so one failing group
                        // does not hide the other three.
                        try
                        {
                            // Top plate segments, left and right alike, are marked TopStud, and
                            // each beam keeps its own segment UID.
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
                            // The right top group is read exactly like the left one.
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
                            // Bottom plate segments are marked BottomStud.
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
                            // The right bottom group is read exactly like the left one.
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

                    // GetBottomPlateUnCutSegments is called outside the inner try below. If it
                    // throws, the added-element and pad steps are skipped as well.
                    List<ProfileSegment> uncutBottomSegments = GetBottomPlateUnCutSegments();

                    try
                    {
                        // Uncut bottom plate segments add their own beams, also under BottomStud
                        // and their own UIDs.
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
                        // Added horizontal elements are read only on request. The Horizontal
                        // property is checked for null, but the elements come from
                        // GetAllHorizontal.
                        if (includeAdditionalHorizonalNogging)
                        {
                            if (AdditionalElementsManager?.Horizontal != null)
                            {
                                List<AdditionalElementCreateData> horiz = AdditionalElementsManager.GetAllHorizontal();
                                foreach (AdditionalElementCreateData item in horiz)
                                {
                                    // Added elements that have not produced a segment yet are
                                    // skipped.
                                    if (item.CreatedSegment != null)
                                    {
                                        List<FamilyInstance> allBeams = item.CreatedSegment.GetAllBeams(doc);
                                        foreach (FamilyInstance fam in allBeams)
                                        {
                                            // Tagged with the created segment's UID and the
                                            // HorAdditionalElementStud kind.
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
                    // Pads and covers are read only when includeTopBottomPads is set. Each side
                    // group has its own try.
                    if (includeTopBottomPads)
                    {
                        #region...bottom pad...
                        // Both bottom pad groups, left and right, are marked BottomPad.
                        if (BottomPad != null)
                        {
                            // Both the group and its Segments list must be present.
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

                            // The right bottom pad group is read the same way as the left one.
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
                        // Both top cover groups are marked TopCover.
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

                            // The right top cover group is read the same way as the left one.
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

            // The order of the result is openings, then noggings, plates, uncut bottom segments,
            // added horizontals, bottom pads and top covers, each only where present and
            // requested.
            return horizontal;
        }

        /// <summary>
        /// Builds the description of the frame's configuration. The bearing type is taken from the
        /// host's parent, and the opening type defaults to Window.
        /// </summary>
        public FrameConfigurationData GetFrameConfigurationData(FramingHost frameHost, WallOpeningType openingsType = WallOpeningType.Window)
        {
            BearingType brgType = BearingTypeUtilities.GetBearingType(frameHost.ParentHost);

            // The GUID stays empty when it cannot be read.
            string GUID = "";
            try
            {
                // When DefaultFrameInfo is not a FrameConfigurationInfo, the 'as' cast gives null
                // and reading GUID throws. The catch below then leaves the GUID empty.
                GUID = ((object)DefaultFrameInfo as FrameConfigurationInfo).GUID;
            }
            catch { }

            // The result combines the GUID, the initial configuration name, this frame's
            // configuration type, the bearing type and the opening type.
            FrameConfigurationData res = new FrameConfigurationData(GUID, CommonWallFrameInfo.InitialConfigurationName,
                        this.GetConfigurationType(), brgType, openingsType
                        );
            return res;
        }

        /// <summary>
        /// Fills in the added-element manager and each of its two settings when missing, without
        /// replacing anything already set.
        /// </summary>
        public void InitAdditionalManagerIfEmpty()
        {
            try
            {
                // Both default settings are built on every call, even when nothing is missing. If
                // DefaultFrameInfo or its top plate settings are missing, the exception is
                // swallowed and nothing is initialised.
                NoggingInfo nggInfo = new NoggingInfo(DefaultFrameInfo.TopPlateSettings.GetFirstCommonTypeInfoBase(), true, true);
                //Additional Stud:
                MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalVerticalInfo additionalStudsSettings = new MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalVerticalInfo(DefaultFrameInfo.DefaultVerticalStudsInfo);
                // A new manager gets the nogging settings built from the first common type of the
                // top plate settings, and the additional-stud settings built from the default
                // vertical stud info.
                if (AdditionalElementsManager == null)
                {
                    AdditionalElementsManager = new AdditionalElementManager()
                    {
                        AdditionalHorizontalElementSettings = new NoggingSettings(nggInfo),
                        AdditionalVerElementSettings = additionalStudsSettings
                    };
                }
                // An existing manager keeps what it has and only gets the settings that are null.
                if (AdditionalElementsManager.AdditionalHorizontalElementSettings == null)
                {
                    AdditionalElementsManager.AdditionalHorizontalElementSettings = new NoggingSettings(nggInfo);
                }
                // A missing vertical setting is filled with the additional-stud settings built
                // above.
                if (AdditionalElementsManager.AdditionalVerElementSettings == null)
                {
                    AdditionalElementsManager.AdditionalVerElementSettings = additionalStudsSettings;
                }
            }
            catch { }
        }

        /// <summary>
        /// Same fill-in pattern as the added-element manager, using the bracing and corner bracing
        /// defaults passed in.
        /// </summary>
        public void InitBracingManagerIfEmpty(DefaultFrameInfo defaultFrameInfo)
        {
            try
            {
                // A missing manager is created from both defaults.
                if (BracingManager == null)
                {
                    BracingManager = new BracingManager(defaultFrameInfo.DefaultBracingInfo, defaultFrameInfo.DefaultCornerBracingInfo);
                }
                // An existing manager only gets the settings that are null.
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
        /// Creates the brace group manager, or fills in its settings, from the given default
        /// bracing group settings.
        /// </summary>
        public void InitBracingGroupManagerIfEmpty(DefaultFrameInfo defaultFrameInfo)
        {
            try
            {
                if (BracingGroupManager == null)
                {
                    BracingGroupManager = new BraceGroupManager(defaultFrameInfo.DefaultBracingGroupSettings);
                }
                // An existing group manager only gets its settings filled in when they are null.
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
                // bottom plate and the left end segment the top plate. Beams are matched by
                // UniqueId against the beam's own document.
                if (swapedBy90ClockWise)
                {
                    // The bottom test comes first, so a beam found in both places is reported as
                    // BottomStud.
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
                    // The unturned frame compares against all top and bottom plate beams, passing
                    // true to both getters.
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
            // INVALID is returned for a beam in none of the groups, and also when any lookup
            // throws.
            return StudType.INVALID;
        }

        /// <summary>
        /// getCalculatedOffset is not read. The result is always the base offset.
        /// </summary>
        public double GetBottomOffset(bool getCalculatedOffset = true)
        {
            return GetBottomOffsetBase();
        }

        private double GetBottomOffsetBase()
        {
            // When the bottom offset is not measured in the frame plane, it is divided by the
            // cosine of the host slope. For example, an offset of 1.0 on a 60 degree slope (cosine
            // 0.5) gives 2.0.
            if (CommonWallFrameInfo.BottomOffsetIsNotOnFramePlane)
            {
                return CommonWallFrameInfo.BottomOffset / CommonWallFrameInfo.FrameHostSlope.SafeCos();
            }
            else
            {
                return CommonWallFrameInfo.BottomOffset;
            }
        }

        /// <summary>
        /// The sloped offset is returned as stored, with no slope correction.
        /// </summary>
        public double GetBottomSlopedOffset()
        {
            return CommonWallFrameInfo.BottomSlopedOffset;
        }

        /// <summary>
        /// getCalculatedOffset is not read here either.
        /// </summary>
        public double GetTopOffset(bool getCalculatedOffset = true)
        {
            return GetTopOffsetBase();
        }

        private double GetTopOffsetBase()
        {
            // Same projection as the bottom offset. For example, a top offset of 0.5 with a slope
            // whose cosine is 0.8 gives 0.625.
            if (CommonWallFrameInfo.TopOffsetIsNotOnFramePlane)
            {
                return CommonWallFrameInfo.TopOffset / CommonWallFrameInfo.FrameHostSlope.SafeCos();
            }
            else
            {
                return CommonWallFrameInfo.TopOffset;
            }
        }

        /// <summary>
        /// The sloped top offset is returned as stored.
        /// </summary>
        public double GetTopSlopedOffset()
        {
            return CommonWallFrameInfo.TopSlopedOffset;
        }

        /// <summary>
        /// The managers are appended in a fixed order. standartManagers defaults to true, so
        /// onlyVerticalSimple adds the vertical managers without removing the standard ones unless
        /// the caller also passes false.
        /// </summary>
        public List<NoggingsManager> GetNoggingManagers(bool standartManagers = true, bool verticalManagers = false, bool cutOpeningManagers = false, bool onlyVerticalSimple = false)
        {
            List<NoggingsManager> res = new List<NoggingsManager>();
            if (onlyVerticalSimple)
            {
                // With onlyVerticalSimple, the vertical managers are added first.
                res.AddRange(VerticalNoggingManagers.Managers);
            }
            if (standartManagers)
            {
                // The standard nogging managers follow.
                res.AddRange(NoggingManagers.Managers);
            }
            if (verticalManagers)
            {
                res.AddRange(VerticalNoggingManagers.Managers);
                // The free vertical nogging manager is added as a single entry after the vertical
                // managers.
                res.Add(VerticalFreeNoggingManager);
            }
            if (cutOpeningManagers)
            {
                // The cut-opening managers come last.
                res.AddRange(CutOpeningNoggingManagers.Managers);
            }

            return res;
        }

        /// <summary>
        /// When the host is a part, the distance is zero. Otherwise it is the main layer's
        /// DistanceFromExternalToCenter value.
        /// </summary>
        public double GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(FramingHost frameHost)
        {
            if (frameHost != null && frameHost.IsPart())
            {
                return 0;
            }
            return this.LayerInfo.MainLayer.DistanceFromExternalToCenter;
        }

        public double GetDistanceFromFrameHostExternalSideToCenterOfThisFrameLayer(FramingHost frameHost)
        {
            // Adds half the main layer's width. For example, 0.1 plus half of 0.2 gives 0.2.
            return GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(frameHost) + this.LayerInfo.MainLayer.Layer.Width / 2;
        }

        public double GetDistanceFromFrameHostExternalSideToBottomOfThisFrameLayer(FramingHost frameHost)
        {
            // Adds the full layer width to the same base. With the same numbers, 0.1 + 0.2 = 0.3.
            return GetDistanceFromFrameHostExternalSideToTopOfThisFrameLayer(frameHost) + this.LayerInfo.MainLayer.Layer.Width;
        }

        /// <summary>
        /// For wood elements, the result is the opposite of the EnableFormulasForWoodElements
        /// setting. For other elements it is the global rotate-by-draw-direction setting.
        /// </summary>
        public bool Get180()
        {
            if (GLOBAL_STATE.IsWoodWall()) //if wood element
            {
                return !CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements;
            }
            return GLOBAL_SETTINGS.ROTATE180_BY_WALL_DRAW_DIRECTION;
        }

        public CreateBeamSettings GetCreateBeamData()
        {
            // Collects the beam-creation options from this frame: the 180 degree turn from Get180,
            // the Revit Z justification from the tool settings, and the frame's configuration
            // type.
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
                // Pairs each top ridge beam with the distance from the point to the midpoint of
                // its location curve, measured with the frame's left-to-right direction, and keeps
                // the nearest one.
                var ridgeGetDistancePair = GetTopRidgeBeams(doc, this).Select(x => new { Ridge = x, Distance = PointUtils.GetDistance(point, x.GetLocationCurveCurve().GetMiddlePointOfCurve(), CommonWallFrameInfo.FrameV.LeftToRight) }).OrderBy(x => x.Distance).FirstOrDefault();
                // A ridge is returned only when it lies within 0.3 model units. With no ridge
                // beams, FirstOrDefault gives null, reading Distance throws, and the catch makes
                // the result null.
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
                // Same search as the top version, over the bottom ridge beams.
                var ridgeGetDistancePair = GetBottomRidgeBeams(doc, this).Select(x => new { Ridge = x, Distance = PointUtils.GetDistance(point, x.GetLocationCurveCurve().GetMiddlePointOfCurve(), CommonWallFrameInfo.FrameV.LeftToRight) }).OrderBy(x => x.Distance).FirstOrDefault();
                // The same 0.3 limit applies. An empty ridge list also ends in null through the
                // catch.
                if (ridgeGetDistancePair.Distance < 0.3)//*if closest bottom ridge is closer than default ridges distance
                {
                    return ridgeGetDistancePair.Ridge;
                }
            }
            catch { }
            return null;
        }
            #region Searches by beam

        /// <summary>
        /// The stud segment (of the frame's stud groups) one of whose own beams has the UID; null
        /// when none.
        /// </summary>
        public VerticalFrameSegment SearchVerticalStud(string beamUid)
        {
            // A blank UID or missing groups give null at once.
            if (string.IsNullOrWhiteSpace(beamUid) || VerticalSegmentGroups == null)
            {
                return null;
            }
            // Only the direct UIDs of each segment's FramingBeams are compared. Unlike the
            // IsBeamPresent searches, split pieces do not match here. Groups without segments, and
            // segments without a beam manager, are skipped.
            return VerticalSegmentGroups.Where(x => x?.Segments != null).SelectMany(x => x.Segments)
                .FirstOrDefault(x => x?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null
                                     && x.ProfileCurve.FramingBeamsMngr.FramingBeams.Any(y => y != null && y.UID == beamUid));
        }

        /// <summary>
        /// The stud segment holding a split piece with the UID (the piece of one of its beams).
        /// </summary>
        public VerticalFrameSegment GetSplitedBeamSegmentBySplitedBeamSplitUid(string splitUid)
        {
            // Searches every stud-like segment, including wall ends, T joins, cripples and added
            // studs, and asks each beam's SplittedBeams whether one of them holds the split UID.
            if (string.IsNullOrWhiteSpace(splitUid))
            {
                return null;
            }
            return GetAllStudLikeSegments().FirstOrDefault(x => x.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null
                && x.ProfileCurve.FramingBeamsMngr.FramingBeams.Any(y => y?.SplittedBeams != null && y.SplittedBeams.Any(z => z.IsBeamPresent(splitUid))));
        }

        /// <summary>
        /// Every cripple manager of the frame's openings (joined openings taken apart), top and
        /// bottom.
        /// </summary>
        public List<CrippleStudManager> GetAllCrippleManagers()
        {
            // Works on the openings after joined openings have been split into single ones. For
            // each opening, its top manager comes before its bottom manager, and missing managers
            // are left out.
            var result = new List<CrippleStudManager>();
            foreach (FrameOpening opening in GetAllSingleOpenings())
            {
                if (opening.TopCrippleStudsManager != null)
                {
                    result.Add(opening.TopCrippleStudsManager);
                }
                if (opening.BottomCrippleStudsManager != null)
                {
                    result.Add(opening.BottomCrippleStudsManager);
                }
            }
            return result;
        }

        /// <summary>
        /// Looks through every top cripple segment of the single openings, using FindIn's null and
        /// UID checks.
        /// </summary>
        public VerticalFrameSegment SearchTopCrippleStuds(string beamUid)
        {
            return FindIn(GetAllSingleOpenings().Where(x => x.TopCrippleStudsManager != null)
                .SelectMany(x => x.TopCrippleStudsManager.GetAllSegments()), beamUid);
        }

        public VerticalFrameSegment SearchBottomCrippleStuds(string beamUid)
        {
            // Same search as the top cripples, over the bottom cripple managers.
            return FindIn(GetAllSingleOpenings().Where(x => x.BottomCrippleStudsManager != null)
                .SelectMany(x => x.BottomCrippleStudsManager.GetAllSegments()), beamUid);
        }

        public VerticalFrameSegment SearchTopRidgeStudsByBeamUid(string beamUid)
        {
            // Only the nodes that have a ridge are searched. When TopProfileNodes is null, FindIn
            // receives null and returns null.
            return FindIn(TopProfileNodes?.Where(x => x?.Ridge != null).Select(x => (VerticalFrameSegment)x.Ridge), beamUid);
        }

        public VerticalFrameSegment SearchBottomRidgeStudsByBeamUid(string beamUid)
        {
            // Same search over the bottom profile nodes.
            return FindIn(BottomProfileNodes?.Where(x => x?.Ridge != null).Select(x => (VerticalFrameSegment)x.Ridge), beamUid);
        }

        /// <summary>
        /// The wall end (side) segment holding the beam; null when none.
        /// </summary>
        public EndFrameSegment SearchWallEndStudByBeamUid(string beamUid)
        {
            // The index that FindEndSegmentByStud returns through its out parameter is discarded.
            return FindEndSegmentByStud(beamUid, out int _);
        }

        /// <summary>
        /// The vertical nogging holding the beam, as a vertical segment sharing its profile curve;
        /// null when none.
        /// </summary>
        public VerticalFrameSegment SearchVerticalNoggingsByBeamUid(string beamUid)
        {
            if (string.IsNullOrWhiteSpace(beamUid))
            {
                return null;
            }
            // Vertical noggings are stored as horizontal segments. The match uses IsBeamPresent on
            // the nogging's beam manager.
            HorizontalFrameSegment nogging = GetAllVerticalNoggingSegments()
                .FirstOrDefault(x => x?.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beamUid));
            if (nogging == null)
            {
                return null;
            }
            // A new segment object is built on each call from the nogging's profile curve, UID,
            // side and number. Changing its Side or Number does not change the nogging, and
            // reference comparisons with stored segments never match.
            return new VerticalFrameSegment
            {
                ProfileCurve = nogging.ProfileCurve,
                UID = nogging.UID,
                Side = nogging.Side,
                Number = nogging.Number
            };
        }

        /// <summary>
        /// The added support stud holding the beam (split pieces counted when asked); null when
        /// none.
        /// </summary>
        public VerticalFrameSegment SearchAdditionalVerticalSupportStud(string beamUid, bool includeSplitPieces)
        {
            // A blank UID or missing support studs give null.
            if (string.IsNullOrWhiteSpace(beamUid) || AdditionalElementsManager?.VerticalSupportStuds == null)
            {
                return null;
            }
            // With includeSplitPieces the test is IsBeamPresent. Without it, only the direct beam
            // UIDs are compared. Entries with no created segment are skipped.
            return AdditionalElementsManager.VerticalSupportStuds
                .Select(x => x?.CreatedSegment)
                .FirstOrDefault(x => x?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null
                                     && (includeSplitPieces
                                         ? x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beamUid)
                                         : x.ProfileCurve.FramingBeamsMngr.FramingBeams.Any(y => y != null && y.UID == beamUid)));
        }

        /// <summary>
        /// The added stud (of an additional stud group) holding the beam; null when none.
        /// </summary>
        public AdditionalElement.Vertical.AdditionalVerticalCreateData SearchAdditionalVerticalStudCreateData(string beamUid)
        {
            // A blank UID or a missing vertical list give null.
            if (string.IsNullOrWhiteSpace(beamUid) || AdditionalElementsManager?.Vertical == null)
            {
                return null;
            }
            // Returns the create-data entry itself, not its segment, so callers can reach both.
            return AdditionalElementsManager.Vertical.Find(x => x?.CreatedSegment?.ProfileCurve?.FramingBeamsMngr != null
                                                                && x.CreatedSegment.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beamUid));
        }

        /// <summary>
        /// An element copied into the frame from outside, as a segment holding just that element
        /// (so removing its beams removes the element); null when the repository does not list it.
        /// </summary>
        public VerticalFrameSegment SearchAddedExternalFreeStud(string elementUid, AdditionalElement.External.CopiedFrameElementsRepository repository)
        {
            // Nothing is built unless the repository lists an element with exactly this UID.
            if (string.IsNullOrWhiteSpace(elementUid) || repository?.CopiedFrameElements == null
                || !repository.CopiedFrameElements.Any(x => x != null && x.ElementUid == elementUid))
            {
                return null;
            }
            // A stand-alone segment is built on each call. Its UID is the element's UID, and its
            // new beam manager holds nothing yet.
            var segment = new VerticalFrameSegment
            {
                UID = elementUid,
                ProfileCurve = new Classes.Profile.ProfileCurve { FramingBeamsMngr = new Classes.Profile.FramingBeamsManager() }
            };
            // The single beam entry carries the element UID, so removing this segment's beams
            // targets that element.
            segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Add(new FramingBeam { UID = elementUid });
            return segment;
        }

        /// <summary>
        /// The top plate (or top cover) segment one of whose placed beams has the UID.
        /// </summary>
        public ProfileSegment SearchTopProfileSegmentForRealBeam(string beamUid)
        {
            // The groups are searched in order: top left, top right, then the left and right top
            // cover groups. The first segment holding the beam wins.
            return FindProfileSegment(beamUid, TopLeftProfileSegmentGroup?.Segments, TopRightProfileSegmentGroup?.Segments,
                TopCover?.LeftSegmentGroup?.Segments, TopCover?.RightSegmentGroup?.Segments);
        }

        /// <summary>
        /// The bottom plate (or bottom pad) segment one of whose placed beams has the UID.
        /// </summary>
        public ProfileSegment SearchBottomProfileSegmentForRealBeam(string beamUid)
        {
            // Bottom left and right plates are searched first, then the left and right bottom pad
            // groups.
            return FindProfileSegment(beamUid, BottomLeftProfileSegmentGroup?.Segments, BottomRightProfileSegmentGroup?.Segments,
                BottomPad?.LeftSegmentGroup?.Segments, BottomPad?.RightSegmentGroup?.Segments);
        }

        /// <summary>
        /// Any vertical segment of the frame holding the beam: studs, wall ends, T joins, cripples,
        /// added studs and added support studs, in that order.
        /// </summary>
        public VerticalFrameSegment FindVerticalSegmentByBeamUid(string beamUid)
        {
            // Searches GetAllStudLikeSegments in the order that method builds them.
            return FindIn(GetAllStudLikeSegments(), beamUid);
        }

        /// <summary>
        /// The segment holding the beam with the kind of member it is; null (and INVALID) when
        /// the frame does not hold the beam.
        /// </summary>
        public object FindAnySegmentByBeamUid(string beamUid, out StudType studType)
        {
            // studType is set before any return, so it is INVALID on every path that finds
            // nothing.
            studType = StudType.INVALID;
            if (string.IsNullOrWhiteSpace(beamUid))
            {
                return null;
            }
            // The searches run lazily, in list order. A beam matched by more than one search takes
            // the kind of the first. For example, a beam that is both in a stud group and on a
            // wall end reports VerticalStud.
            var searches = new List<System.Tuple<StudType, System.Func<object>>>
            {
                System.Tuple.Create<StudType, System.Func<object>>(StudType.VerticalStud, () => FindIn(VerticalSegmentGroups?.Where(x => x?.Segments != null).SelectMany(x => x.Segments), beamUid)),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.WallEndStud, () => SearchWallEndStudByBeamUid(beamUid)),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.TJoinStud, () => FindTJoinByStud(beamUid)?.CenterSegment),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.TopCrippleStud, () => SearchTopCrippleStuds(beamUid)),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.BottomCripleStud, () => SearchBottomCrippleStuds(beamUid)),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.RidgeStud, () => SearchTopRidgeStudsByBeamUid(beamUid) ?? SearchBottomRidgeStudsByBeamUid(beamUid)),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.TopStud, () => SearchTopProfileSegmentForRealBeam(beamUid)),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.BottomStud, () => SearchBottomProfileSegmentForRealBeam(beamUid)),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.VerticalNoggingStud, () => SearchVerticalNoggingsByBeamUid(beamUid)),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.NoggingStud, () => GetAllNoggingSegments().FirstOrDefault(x => x?.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beamUid))),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.VerAdditionalElementStud, () => SearchAdditionalVerticalStudCreateData(beamUid)?.CreatedSegment),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.VerAdditionalElementSupportStud, () => SearchAdditionalVerticalSupportStud(beamUid, true)),
                System.Tuple.Create<StudType, System.Func<object>>(StudType.HorAdditionalElementStud, () => AdditionalElementsManager?.GetAllHorizontal()?.Select(x => x?.CreatedSegment).FirstOrDefault(x => x?.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beamUid))),
            };
            // Each search runs in its own try. An exception counts as not found, and the loop
            // moves on to the next kind.
            foreach (var search in searches)
            {
                object found = null;
                try
                {
                    found = search.Item2();
                }
                catch { }
                // The first non-null result sets studType and ends the search.
                if (found != null)
                {
                    studType = search.Item1;
                    return found;
                }
            }
            // No search matched, so studType stays INVALID.
            return null;
        }

        /// <summary>
        /// Sets on each wall end segment the top and bottom plate segments its ends meet.
        /// </summary>
        public void FindSideSegmentsJoinsTo(Document doc)
        {
            // Without side segments there is nothing to join.
            if (SideSegments == null)
            {
                return;
            }
            // The helper is built once from this frame and answers, for a point, which top or
            // bottom plate segment it connects to.
            var helper = Framing.Studs.Calculator.ConnectsToTopBottomProfileHelper.GetFromFrame(this);
            // Side segments with no profile curve are left untouched.
            foreach (EndFrameSegment side in SideSegments.Where(x => x?.ProfileCurve != null))
            {
                XYZ start = side.ProfileCurve.GetStartPoint();
                XYZ end = side.ProfileCurve.GetEndPoint();
                // The lower end meets the bottom plates, the higher one the top plates.
                if ((end - start).DotProduct(CommonWallFrameInfo.FrameV.BottomToTop) < 0)
                {
                    XYZ swap = start;
                    start = end;
                    end = swap;
                }
                // The lower end is matched to the bottom plates and the higher end to the top
                // plates. The UIDs the helper returns are stored on the side segment.
                side.BottomUID = helper.GetConnectedBottomSegmentUid(start);
                side.TopUID = helper.GetConnectedTopSegmentUid(end);
            }
        }

        #endregion

        #region Beams by kind

        /// <summary>
        /// The placed beams of the given kinds of member.
        /// </summary>
        public List<FamilyInstance> GetBeams(Document doc, List<StudType> studTypes)
        {
            var result = new List<FamilyInstance>();
            // Duplicate kinds are looked up once. Each kind has its own try, so one failing kind
            // only drops its own beams.
            foreach (StudType studType in studTypes.Distinct())
            {
                try
                {
                    result.AddRange(GetBeamsOfType(doc, studType));
                }
                catch { }
            }
            // Drops nulls and keeps the first beam for each element Id. GroupBy keeps the order in
            // which Ids first appear, so the result follows the order of the requested kinds.
            return result.Where(x => x != null).GroupBy(x => x.Id).Select(x => x.First()).ToList();
        }

        private IEnumerable<FamilyInstance> GetBeamsOfType(Document doc, StudType studType)
        {
            // The single openings are collected once, before the switch, and several opening cases
            // read them.
            List<FrameOpening> openings = GetAllSingleOpenings();
            switch (studType)
            {
                case StudType.BottomStud:
                    // The plate getters are called with false here, while DefineBeamStudType
                    // passes true.
                    return GetAllBottomPlateBeams(doc, false);
                case StudType.TopStud:
                    return GetAllTopPlateBeams(doc, false);
                case StudType.TopCover:
                    return GetAllTopCoverBeams(doc);
                case StudType.BottomPad:
                    return GetAllBottomPadBeams(doc);
                case StudType.WallEndStud:
                    return GetAllSideSegmentsBeams(doc);
                case StudType.WallStartSegmentStud:
                    return GetWallStartSegmentBeams(doc);
                case StudType.WallEndSegmentStud:
                    return GetWallEndSegmentBeams(doc);
                case StudType.VerticalStud:
                    return GetVerticalBeams(doc);
                case StudType.TJoinStud:
                    return GetTJoinBeams(doc);
                case StudType.RidgeStud:
                    return GetAllRidgeBeams(doc, this);
                case StudType.KingStud:
                    return openings.SelectMany(x => x.GetKingBeams(doc));
                case StudType.TrimmerStud:
                    return openings.SelectMany(x => x.GetTrimerBeams(doc));
                case StudType.TopTrimmerStud:
                    return openings.SelectMany(x => x.GetTopTrimerBeams(doc));
                case StudType.BottomTrimmerStud:
                    return openings.SelectMany(x => x.GetBottomTrimerBeams(doc));
                case StudType.TopCrippleStud:
                    // Openings without a top cripple manager add an empty list instead of failing.
                    return openings.SelectMany(x => x.TopCrippleStudsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>());
                case StudType.TopCrippleRidgeStud:
                    // Only openings that have a header frame give top cripple ridge beams.
                    return openings.Where(x => x.HeaderFrame != null).SelectMany(x => x.HeaderFrame.GetTopCrippleRidgeBeams(doc));
                case StudType.BottomCripleStud:
                    return openings.SelectMany(x => x.GetBottomCrippleBeams(doc));
                case StudType.SillStud:
                    return openings.SelectMany(x => x.GetSillBeams(doc));
                case StudType.HeaderStud:
                    return openings.SelectMany(x => x.GetHeaderBeams(doc));
                case StudType.HeaderFrameStud:
                    return openings.SelectMany(x => x.GetHeaderFrameBeams(doc));
                case StudType.SillFrameStud:
                    return openings.SelectMany(x => x.GetSillFrameBeams(doc));
                case StudType.TopSupportHeaderStud:
                    return openings.SelectMany(x => x.GetTopSupportHeaderBeams(doc));
                case StudType.NoggingStud:
                    return GetHorizontalNoggingBeams(doc);
                case StudType.VerticalNoggingStud:
                    return GetVerticalNoggingBeams(doc);
                case StudType.VerticalFreeNoggingStud:
                    return GetVerticalFreeNoggingBeams(doc);
                case StudType.CutOpeningStud:
                    return GetCutOpeningNoggingBeams(doc);
                case StudType.BracingStud:
                    return GetBracingBeams(doc);
                case StudType.BracingGroupStud:
                    return GetBracingGroupBeams(doc);
                case StudType.HorAdditionalElementStud:
                    return GetAdditionalHorizontalBeams(doc, this);
                case StudType.VerAdditionalElementStud:
                    return GetAdditionalVerticalBeams(doc, this, false);
                case StudType.VerAdditionalElementSupportStud:
                    return GetAdditionalVerticalSupportBeams(doc, this);
                // Both block kinds read the same added vertical block beams.
                case StudType.AdditionalVerticalBlock:
                case StudType.VerticalBlockStud:
                    return GetAdditionalVerticalBlockBeams(doc, this);
                case StudType.VerHoleElement:
                    // A missing manager gives an empty list for these three detail and hole kinds.
                    return VerticalHoleManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
                case StudType.DetailsOnHorizontal:
                    return DetailsOnHorizontalManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
                case StudType.DetailsOnStud:
                case StudType.DetailsOnVerticalFace:
                    return DetailsOnStudsJoistsManager?.GetAllBeams(doc) ?? new List<FamilyInstance>();
                // Any kind not listed returns an empty list.
                default:
                    // Parts, assemblies and sheathing are not members of the frame.
                    return new List<FamilyInstance>();
            }
        }

        /// <summary>
        /// The beams of the stud groups on the frame's left side (placed from its start).
        /// </summary>
        public List<FamilyInstance> GetLeftStuds(Document doc)
        {
            // Only the stud groups whose Side is Left are read.
            return GetStudsOfSide(doc, FrameSide.Left);
        }

        /// <summary>
        /// The beams of the stud groups on the frame's right side (placed from its end).
        /// </summary>
        public List<FamilyInstance> GetRightStuds(Document doc)
        {
            // Only the stud groups whose Side is Right are read.
            return GetStudsOfSide(doc, FrameSide.Right);
        }

        /// <summary>
        /// The lines of the frame's vertical members with their beams and segments: studs (with
        /// wall ends and T joins), kings, trimmers, cripples, vertical noggings and added vertical
        /// members, as the settings pick them (all when none are given).
        /// </summary>
        public List<LineBeamAndSegmentUID> GetVerticalLinesAndBeams(Document doc, MideLia.ElementUtils.CutUtils.FetchVerticalLinesAndBeamsSettings settings = null)
        {
            // A null settings argument means every kind of vertical member is included.
            settings = settings ?? MideLia.ElementUtils.CutUtils.FetchVerticalLinesAndBeamsSettings.GetAllVerticalSettings();
            var result = new List<LineBeamAndSegmentUID>();
            // Studs include the stud groups, the wall ends and the centre segments of the T joins.
            if (settings.IncludeStuds)
            {
                AddLines(result, doc, VerticalSegmentGroups?.Where(x => x?.Segments != null).SelectMany(x => x.Segments), StudType.VerticalStud);
                AddLines(result, doc, SideSegments, StudType.WallEndStud);
                AddLines(result, doc, TJoinsManger?.TJoins?.Select(x => x?.CenterSegment), StudType.TJoinStud);
            }
            // Kings, trimmers and cripples are read from the single openings, so the parts of
            // joined openings are included.
            List<FrameOpening> openings = GetAllSingleOpenings();
            if (settings.IncludeKingStuds)
            {
                AddLines(result, doc, openings.Where(x => x.KingStudsManager != null).SelectMany(x => x.KingStudsManager.GetAllSegments()), StudType.KingStud);
            }
            if (settings.IncludeTrimmers)
            {
                // Plain, top and bottom trimmers are each added under their own kind.
                AddLines(result, doc, openings.Where(x => x.TrimmerStudsManager != null).SelectMany(x => x.TrimmerStudsManager.GetAllSegments()), StudType.TrimmerStud);
                AddLines(result, doc, openings.Where(x => x.TopTrimmerStudsManager != null).SelectMany(x => x.TopTrimmerStudsManager.GetAllSegments()), StudType.TopTrimmerStud);
                AddLines(result, doc, openings.Where(x => x.BottomTrimmerStudsManager != null).SelectMany(x => x.BottomTrimmerStudsManager.GetAllSegments()), StudType.BottomTrimmerStud);
            }
            if (settings.IncludeCripples)
            {
                // Top cripples come before bottom cripples.
                AddLines(result, doc, openings.Where(x => x.TopCrippleStudsManager != null).SelectMany(x => x.TopCrippleStudsManager.GetAllSegments()), StudType.TopCrippleStud);
                AddLines(result, doc, openings.Where(x => x.BottomCrippleStudsManager != null).SelectMany(x => x.BottomCrippleStudsManager.GetAllSegments()), StudType.BottomCripleStud);
            }
            if (settings.IncludeVerticalNoggings)
            {
                // Vertical noggings are HorizontalFrameSegment objects, so AddLines, which takes
                // vertical segments, cannot be used. The same loop is written out here.
                foreach (HorizontalFrameSegment nogging in GetAllVerticalNoggingSegments().Where(x => x?.ProfileCurve != null))
                {
                    foreach (FamilyInstance beam in nogging.ProfileCurve.GetAllBeams(doc))
                    {
                        // Only beams whose location curve is a Line are kept. Beams with other
                        // curve types, or with no curve, are left out.
                        if (beam?.GetLocationCurveCurve() is Line line)
                        {
                            result.Add(new LineBeamAndSegmentUID(line, nogging.UID, beam, StudType.VerticalNoggingStud));
                        }
                    }
                }
            }
            if (settings.IncludeAdditionalVerticals)
            {
                // Added verticals and added support studs use the segments created for them.
                // Entries without a created segment are dropped inside AddLines.
                AddLines(result, doc, AdditionalElementsManager?.Vertical?.Select(x => x?.CreatedSegment), StudType.VerAdditionalElementStud);
                AddLines(result, doc, AdditionalElementsManager?.VerticalSupportStuds?.Select(x => x?.CreatedSegment), StudType.VerAdditionalElementSupportStud);
            }
            return result;
        }

        #endregion

        /// <summary>
        /// True when an added horizontal element splits the studs it crosses.
        /// </summary>
        public bool HasSplitingHorizontals()
        {
            // The '== true' turns a missing manager or list into false.
            return AdditionalElementsManager?.GetAllHorizontal()?.Any(x => x != null && x.SplitCrossedStuds) == true;
        }

        /// <summary>
        /// Whether members turned at a join face away from it: the frame's rule for right side
        /// members turns (rotates or flips) them.
        /// </summary>
        public bool RotateFacingAwayFromJoin()
        {
            // Missing settings count as None, which gives false.
            RightSideRotateType rule = CommonWallFrameInfo?.ToolsSettings?.RightSideRotateType ?? RightSideRotateType.None;
            // Only the Rotate and Flip rules count as turning the member away.
            return rule == RightSideRotateType.Rotate || rule == RightSideRotateType.Flip;
        }

        /// <summary>
        /// Turns a member on the given side after the frame's rule for right side members; true
        /// when it ended up turned by 180 degrees.
        /// </summary>
        public bool RotateByRightSideRotateType(FamilyInstance beam, FrameSide side, bool rotate180)
        {
            // The frame is passed on with the beam, side and rotate flag, and the static helper
            // does the work.
            return CommonTypeInfoBase.RotateByRightSideRotateType(this, beam, side, rotate180);
        }

        /// <summary>
        /// The boxes of the frame's openings (see OrientedXyzBoxUtils.GetOpeningBoxes).
        /// </summary>
        public List<MideLia.Revit.Extentions.Calculate.Intersections.OrientedXYZBox> GetOpeningBoxes(Document doc, bool calculateRealBoxHeight,
            bool calculateRealBoxWidth, bool addWidthTolerance, bool tagWithOpening)
        {
            // All four flags are passed through unchanged to the box utility.
            return Bounding.OrientedXyzBoxUtils.GetOpeningBoxes(this, doc, calculateRealBoxHeight, calculateRealBoxWidth, addWidthTolerance, tagWithOpening);
        }

        /// <summary>
        /// Splits each joined opening into its single openings by calling
        /// GetSingleFrameOpenings(false). Nulls are dropped at both levels, and a null
        /// FrameOpenings gives an empty list.
        /// </summary>
        private List<FrameOpening> GetAllSingleOpenings()
        {
            var result = new List<FrameOpening>();
            if (FrameOpenings == null)
            {
                return result;
            }
            foreach (FrameOpening opening in FrameOpenings.Where(x => x != null))
            {
                result.AddRange(opening.GetSingleFrameOpenings(false).Where(x => x != null));
            }
            return result;
        }

        /// <summary>
        /// Studs, wall ends, T joins, cripples, added studs and added support studs.
        /// </summary>
        private IEnumerable<VerticalFrameSegment> GetAllStudLikeSegments()
        {
            // The order here sets the search order used by FindVerticalSegmentByBeamUid and
            // GetSplitedBeamSegmentBySplitedBeamSplitUid: stud groups, wall ends, T joins,
            // cripples, added studs, then added support studs.
            var result = new List<VerticalFrameSegment>();
            if (VerticalSegmentGroups != null)
            {
                result.AddRange(VerticalSegmentGroups.Where(x => x?.Segments != null).SelectMany(x => x.Segments));
            }
            if (SideSegments != null)
            {
                result.AddRange(SideSegments);
            }
            if (TJoinsManger?.TJoins != null)
            {
                // T joins without a centre segment add nulls here. These are removed by the final
                // filter.
                result.AddRange(TJoinsManger.TJoins.Select(x => x?.CenterSegment));
            }
            foreach (CrippleStudManager manager in GetAllCrippleManagers())
            {
                result.AddRange(manager.GetAllSegments());
            }
            if (AdditionalElementsManager?.Vertical != null)
            {
                result.AddRange(AdditionalElementsManager.Vertical.Select(x => x?.CreatedSegment));
            }
            if (AdditionalElementsManager?.VerticalSupportStuds != null)
            {
                result.AddRange(AdditionalElementsManager.VerticalSupportStuds.Select(x => x?.CreatedSegment));
            }
            // Drops null segments and segments without a profile curve, so callers can read
            // ProfileCurve directly.
            return result.Where(x => x?.ProfileCurve != null);
        }

        /// <summary>
        /// Null-safe first match by IsBeamPresent. Either a null sequence or a blank UID gives
        /// null.
        /// </summary>
        private static VerticalFrameSegment FindIn(IEnumerable<VerticalFrameSegment> segments, string beamUid)
        {
            if (segments == null || string.IsNullOrWhiteSpace(beamUid))
            {
                return null;
            }
            return segments.FirstOrDefault(x => x?.ProfileCurve?.FramingBeamsMngr != null && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beamUid));
        }

        /// <summary>
        /// The two type parameters let the plate lists and the pad or cover lists, which hold
        /// different ProfileSegment subtypes, be passed without converting them first. Null lists
        /// are treated as empty.
        /// </summary>
        private static ProfileSegment FindProfileSegment<TA, TB>(string beamUid, List<TA> first, List<TA> second, List<TB> third, List<TB> fourth)
            where TA : ProfileSegment where TB : ProfileSegment
        {
            if (string.IsNullOrWhiteSpace(beamUid))
            {
                return null;
            }
            IEnumerable<ProfileSegment> all = (first ?? new List<TA>()).Cast<ProfileSegment>()
                .Concat((second ?? new List<TA>()).Cast<ProfileSegment>())
                .Concat((third ?? new List<TB>()).Cast<ProfileSegment>())
                .Concat((fourth ?? new List<TB>()).Cast<ProfileSegment>());
            // A segment also matches when the beam belongs to its uncut segment. In that case the
            // cut segment is the one returned.
            return all.FirstOrDefault(x => x?.ProfileCurve?.FramingBeamsMngr != null
                                           && (x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(beamUid)
                                               || x.UnCutSegment?.ProfileCurve?.FramingBeamsMngr?.IsBeamPresent(beamUid) == true));
        }

        private List<FamilyInstance> GetStudsOfSide(Document doc, FrameSide side)
        {
            var result = new List<FamilyInstance>();
            // Without stud groups the list is empty.
            if (VerticalSegmentGroups == null)
            {
                return result;
            }
            foreach (VerticalFrameSegmentGroup group in VerticalSegmentGroups.Where(x => x?.Segments != null && x.Side == side))
            {
                // Null segments are skipped. The beams are appended group by group in stored
                // order.
                group.Segments.Where(x => x != null).ToList().ForEach(x => result.AddRange(x.GetAllBeams(doc)));
            }
            return result;
        }

        private static void AddLines(List<LineBeamAndSegmentUID> result, Document doc, IEnumerable<VerticalFrameSegment> segments, StudType studType)
        {
            // A null sequence adds nothing.
            if (segments == null)
            {
                return;
            }
            // Null segments and segments without a profile curve are skipped.
            foreach (VerticalFrameSegment segment in segments.Where(x => x?.ProfileCurve != null))
            {
                foreach (FamilyInstance beam in segment.ProfileCurve.GetAllBeams(doc))
                {
                    // Only Line location curves are added, each with the segment's UID and the
                    // kind passed in.
                    if (beam?.GetLocationCurveCurve() is Line line)
                    {
                        result.Add(new LineBeamAndSegmentUID(line, segment.UID, beam, studType));
                    }
                }
            }
        }
    }
}
