/*
 * Gathers the beams of a framed wall and copes them against each other. Vertical studs, ridges,
 * T-join beams, frame ends and support studs are each cut against the top and bottom plates or
 * other frame beams, while nogging, bridging and bracing beams are gathered as extra elements or
 * exclusions for those cuts. It also works out left and right end offsets from each end segment's
 * connection settings, feeds them into the DGR1 recalculation, and can remove copings again.
 * CopeBeamsBetweenTopAndBottom sets the coping order and relies on GetAllFrameBeams,
 * GetTopBottomPlateBeamsForCoping and CopeBeamsNEW, which copes one beam at a time through
 * TotalFrameCutUtils.CopeNew. Settings come from CommonWallFrameInfo.ToolsSettings, and most steps
 * swallow exceptions, so a failing step leaves the earlier cuts in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.CollectionExtensions;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Bottom.Pad;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details.Additional;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Internal.Noggings.NoggingGroup;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Services;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Top.Cover;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using MideLia.Revit.FramingExtensions4D.Classes.DTO.OpeningForConfigDTO;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Services.GetInfo;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Services.Layers;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Services.Materials.Get;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Revit.SortAndCope.ExternalCommands;
using MideLia.Revit.SortAndCope.Core;
using MideLia.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Services.Frames.Segments.Services;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Services.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters.FramingServices.Params;
using MideLia.Revit.FramingExtensions4D.Classes.Legacy.Config.Wall.ConfigForCopy;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Ribbon;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Round;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FramingServices.Params;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Models.SideSegments;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Top.Profiles.Update.Models.TopProfiles;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public partial class TotalFrame
    {
        #region TotalFrame

        /// <summary>
        /// XmlIgnore keeps this layer info out of the XML that XmlSerializer writes and reads for a
        /// TotalFrame.
        /// </summary>
        [XmlIgnore]
        public HostObjectLayerForConfig LayerInfo;

        #endregion


        private LeftProfileSegmentGroup<BottomProfileSegment> _bottomUnCutProfileSegmentGroup;

        private NoggingManagers _noggingManagers;

        private NoggingManagers _verticalNoggingManagers;

        private NoggingManagers _cutOpeningNoggingManagers;

        [XmlIgnore]
        private DefaultFrameInfo _defaultFrameInfo;



        /// <summary>
        /// Returns 0 for any side other than Left or Right, and also when looking up the end
        /// segment or computing its offset throws.
        /// </summary>
        public double GetSideOffset(FrameSide frameSide)
        {
            try
            {
                switch (frameSide)
                {
                    case FrameSide.Left:
                        return GetSideOffsetInternal(GetLeftEndFrameSegment());
                    case FrameSide.Right:
                        return GetSideOffsetInternal(GetRightEndFrameSegment());
                }
            }
            catch
            {
                
            }

            return 0;
        }

        /// <summary>
        /// Adds up to three parts from the end segment's ConnectionConfig: the first end offset,
        /// the second end offset, and the core layer width. Example at angle π/4 with both angle
        /// options on and both offsets 0.1: 0.1/|tan| = 0.1 plus 0.1/|sin| ≈ 0.1414, giving ≈
        /// 0.2414 before any core width. A null segment or a null config gives 0.
        /// </summary>
        private double GetSideOffsetInternal(EndFrameSegment frameSide)
        {
            if (frameSide?.ConnectionConfig != null)
            {
                double result = 0;
                var angle = frameSide.GetAngleT();
                // The guard skips the angle division when the angle is a multiple of π. There tan
                // and sin are zero, so the division would not be finite, and the raw offset is
                // used instead.
                if (frameSide.ConnectionConfig.RecalculateEndOffsetByConnectionAngle && !DoubleUtilities.IsDoublesEqual(angle % Math.PI, 0))
                {
                    // Dividing by |tan| makes the offset shrink toward 0 as the angle nears π/2
                    // and grow as the connection gets flatter.
                    result += frameSide.ConnectionConfig.FrameHostEndOffset / Math.Abs(Math.Tan(angle));
                }
                else
                {
                    result += frameSide.ConnectionConfig.FrameHostEndOffset;
                }

                if (frameSide.ConnectionConfig.RecalculateEndOffsetByBisectionAngle && !DoubleUtilities.IsDoublesEqual(angle % Math.PI, 0))
                {
                    // Dividing by |sin| leaves the offset unchanged at π/2 and enlarges it at
                    // sharper or flatter angles, for example ×√2 at π/4.
                    result += frameSide.ConnectionConfig.FrameHostEndOffsetSecond / Math.Abs(Math.Sin(angle));
                }
                else
                {
                    result += frameSide.ConnectionConfig.FrameHostEndOffsetSecond;
                }

                // The core thickness is added only when this frame's configuration type is not a
                // main frame. The frame host is resolved from the static document, not from a
                // document passed in.
                if (frameSide.ConnectionConfig.AddCoreThicknessToFrameHostEndOffset &&
                    !TotalFrameExtensionMethods.GetConfigurationType(this).IsMainFrame())
                {
                    var frameHost = CommonWallFrameInfo.GetFrameHost(GLOBAL_SETTINGS.DocumentStatic);
                    if (frameHost != null)
                    {
                        var coreVerticalInfo = frameHost.ParentHost.GetCoreLayer(true);

                        if (coreVerticalInfo != null)
                        {
                            // The width is added only when both the frame host and its core layer
                            // are found; otherwise the offset stays as computed so far.
                            result += coreVerticalInfo.Layer.Width;
                        }
                    }
                }

                return result;
            }
            return 0;
        }


        /// <summary>
        /// Takes the first side segment marked Right and returns null when there is none.
        /// GetSideOffset and CutFrameEnd both handle that null.
        /// </summary>
        public EndFrameSegment GetRightEndFrameSegment()
        {
            EndFrameSegment rightFrameEnd =
                SideSegments.FirstOrDefault(x => x.Side == FrameSide.Right);
            return rightFrameEnd;
        }

        public EndFrameSegment GetLeftEndFrameSegment()
        {
            EndFrameSegment leftFrameEnd =
                SideSegments.FirstOrDefault(x => x.Side == FrameSide.Left);
            return leftFrameEnd;
        }

        /// <summary>
        /// Works out the frame width with TotalFrameUtils and then runs the width-based overload.
        /// Any failure, in either the width calculation or the recalculation, is swallowed and
        /// nothing changes.
        /// </summary>
        public void RecalculateDGR1(Document doc,
            List<EndFrameSegment> sideSegments,
            HostObjectProfileInLayer hostProfile, TotalFrame frame)
        {
            try
            {
                var frameWidth = TotalFrameUtils.GetFrameWidth(doc, sideSegments, hostProfile, frame);
                RecalculateDGR1(frameWidth, hostProfile);
            }
            catch
            {
                
            }

        }

        /// <summary>
        /// Passes the current left and right end offsets from GetSideOffset, together with the
        /// setting that allows the first and last spacing to exceed the stud spacing, to
        /// CommonWallFrameInfo.RecalculateDGR1.
        /// </summary>
        public void RecalculateDGR1(double frameWidth,
            HostObjectProfileInLayer hostProfile)
        {
            CommonWallFrameInfo.RecalculateDGR1(frameWidth, GetSideOffset(FrameSide.Left),
                GetSideOffset(FrameSide.Right),hostProfile, 
                CommonWallFrameInfo.ToolsSettings.AllowFirstLastSpacingBiggerThenStudSpacing);
        }
        /// <summary>
        /// Builds a new OffsetInfo from the current top and bottom offsets and the opening-profile
        /// recalculation setting each time it is called.
        /// </summary>
        public OffsetInfo GetOffsetInfo()
        {
            return new OffsetInfo()
            {
                TopOffset = CommonWallFrameInfo.TopOffset,
                BottomOffset = CommonWallFrameInfo.BottomOffset,
                RecalculateOpeningProfileAfterOffset = CommonWallFrameInfo.ToolsSettings
                    .RecalculateOpeningProfileAfterOffset
            };
        }

        /// <summary>
        /// Collects plate beams in a fixed order: the top profile groups first, then the top cover
        /// groups, then the bottom profile groups, then the bottom pad groups. Turning off one flag
        /// drops that whole half. CutFrameEnd uses this to choose between top-only and bottom-only
        /// plates.
        /// </summary>
        public List<FamilyInstance> GetTopBottomPlateBeamsForCoping(Document doc, bool bottom = true, bool top = true)
        {
            List<FamilyInstance> topBottomPlateBeams = new List<FamilyInstance>();
            if (top)
            {
                topBottomPlateBeams
                    .AddRange(GetTopProfileMostBottomBeams(doc, TopLeftProfileSegmentGroup));
                topBottomPlateBeams
                    .AddRange(GetTopProfileMostBottomBeams(doc, TopRightProfileSegmentGroup));
                topBottomPlateBeams
                    .AddRange(GetTopProfileMostBottomBeams(doc, TopCover.LeftSegmentGroup));
                topBottomPlateBeams
                    .AddRange(GetTopProfileMostBottomBeams(doc, TopCover.RightSegmentGroup));
            }

            if (bottom)
            {
                topBottomPlateBeams
                    .AddRange(GetBottomProfileMostTopBeams(doc, BottomLeftProfileSegmentGroup));
                topBottomPlateBeams
                    .AddRange(GetBottomProfileMostTopBeams(doc, BottomRightProfileSegmentGroup));
                topBottomPlateBeams
                    .AddRange(GetBottomProfileMostTopBeams(doc, BottomPad.LeftSegmentGroup));
                topBottomPlateBeams
                    .AddRange(GetBottomProfileMostTopBeams(doc, BottomPad.RightSegmentGroup));
            }

            return topBottomPlateBeams;
        }

        #region CopingBeams

        /// <summary>
        /// Runs the coping passes in order: vertical beams against the plates, ridge beams at their
        /// ends, T-join beams, T-join horizontal beams against the verticals, wood frame ends, and
        /// support studs. An exception before the T-join stage skips everything after it.
        /// </summary>
        public void CopeBeamsBetweenTopAndBottom(Document doc)
        {
            try
            {
                // This list holds every frame beam, details included. It is what the noggings are
                // cut against, and later the support studs too.
                List<FamilyInstance> beamsForCope = GetAllFrameBeamsParticipatingInNoggingsCut(doc);
                var isSteelFrame = GLOBAL_STATE.IsSteelTool();
                List<FamilyInstance> verticalBeamsForCope = GetAllVerticalBeamsForCutting(doc, this);
                List<FamilyInstance> topBottomPlateBeams =
                    GetTopBottomPlateBeamsForCoping(doc, true, true);

                // The beams returned by the nogging cutters, plus the bracing and additional
                // horizontal beams added below, are passed to CopeBeamsNEW as opening elements.
                List<FamilyInstance> openingElements = CopeBridgingAndNogging(doc, beamsForCope);

                openingElements.AddRange(GetBracingBeams(doc));
                openingElements.AddRange(GetBracingGroupBeams(doc));

                openingElements.AddRange(GetAdditionalHorizontalBeams(doc, this));
                openingElements.AddRange(GetAdditionalHorizontalBeams(doc, this));



                bool cutByPassedElementOnlyBbox = false;
                bool inverseEndCutting = false;
                bool removeBeamsIntersectedAtEnd = false;

                // With inverse plate cutting on, the later passes use bounding-box-only cutting
                // and inverse end cutting. If plate cutting is also off, the plate list is
                // emptied, so the vertical, ridge and T-join passes and the wood frame ends cut
                // against no plates.
                if (CommonWallFrameInfo.ToolsSettings.InverseTopBottomPlateCut)
                {
                    if (!CommonWallFrameInfo.ToolsSettings.CutTopBottomPlates)
                    {
                        topBottomPlateBeams = new List<FamilyInstance>();
                    }


                    cutByPassedElementOnlyBbox = true;
                    inverseEndCutting = true;
                }

                // The local cutByPassedElementOnlyBbox lands in the
                // boundingBoxOnlyFromPassedAllBeams parameter; cutPassedElementWithBbox is passed
                // as false here.
                CopeBeamsNEW(doc, verticalBeamsForCope, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                    CommonWallFrameInfo.ToolsSettings.CutBeams,
                    topBottomPlateBeams, false, false, openingElements, true, false, cutByPassedElementOnlyBbox,
                    inverseEndCutting, isSteelFrame, removeBeamsIntersectedAtEnd);

                List<FamilyInstance> ridgeBeams = GetAllRidgeBeams(doc, this, RidgeType.Any);

                if (ridgeBeams.Any())
                {
                    // Ridge beams join the vertical list only after the vertical pass, so the
                    // T-join horizontal pass further down also copes against them.
                    verticalBeamsForCope.AddRange(ridgeBeams);

                    bool onlyEnds = true;

                    CopeBeamsNEW(doc,ridgeBeams, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                        CommonWallFrameInfo.ToolsSettings.CutBeams,
                        topBottomPlateBeams, onlyEnds, false, openingElements, true, false, cutByPassedElementOnlyBbox,
                        inverseEndCutting, isSteelFrame, removeBeamsIntersectedAtEnd);
                }


                // The T-join stage has its own try blocks, so a failure there still lets the wood
                // frame end cuts and the support stud cuts run.
                try
                {
                    if (TJoinsManger != null)
                    {
                        // Every T-join beam is coped only against the plate beams chosen above.
                        List<FamilyInstance> beamsFromManager = TJoinsManger.GetAllBeams(doc);

                        if (beamsFromManager.Count > 0)
                        {
                            TotalFrameCutUtils.CopeIntersectingBeams_OnlySpecifiedIntersecting(doc, beamsFromManager, topBottomPlateBeams, 
                                CommonWallFrameInfo.ToolsSettings.CopingDistance,
                                CommonWallFrameInfo.ToolsSettings.CutBeams,isSteelFrame);
                        }

                        try
                        {
                            // These are the T-join beams that GetAllHorizontalBeams returns for
                            // XYZ.BasisZ. They are coped only at their ends against the vertical
                            // and ridge beams, not against the plates.
                            List<FamilyInstance> horizontalBeams = TJoinsManger.GetAllHorizontalBeams(doc,XYZ.BasisZ);

                            if (horizontalBeams != null && horizontalBeams.Count > 0)
                            {
                                cutByPassedElementOnlyBbox = true;
                                inverseEndCutting = false;
                                bool onlyEnds = true;
                                bool removeManualIntersectingBeams = false;

                                // Positional mapping for this call: onlyBeamsInBBox is false,
                                // boundingBoxOnlyFromPassedAllBeams is true, inverse end cutting
                                // is off, and vertical support studs stay excluded while
                                // horizontal noggings do not.
                                CopeBeamsNEW(doc, horizontalBeams,CommonWallFrameInfo.ToolsSettings.CopingDistance,
                                    CommonWallFrameInfo.ToolsSettings.CutBeams,
                                    verticalBeamsForCope, onlyEnds, removeManualIntersectingBeams, openingElements,
                                    true, false,
                                    cutByPassedElementOnlyBbox, inverseEndCutting, isSteelFrame, false,true,false);


                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                }
                catch
                {
                    // ignored
                }

                // Frame end cutting runs only for the wood tool. Each end is handled on its own,
                // so a missing left or right segment skips just that end.
                if (GLOBAL_STATE.IsWoodTool())
                {
                    CutFrameEnd(doc, GetRightEndFrameSegment(), topBottomPlateBeams, isSteelFrame);
                    CutFrameEnd(doc, GetLeftEndFrameSegment(), topBottomPlateBeams, isSteelFrame);
                }

                CutSupportStuds(doc, beamsForCope, topBottomPlateBeams);
            }
            catch
            {
                // ignored
            }
        }


        /// <summary>
        /// Chooses which plates an end segment's beams are coped against, based on whether the
        /// original top and bottom segments run along the wall's left-to-right direction. Ends
        /// inside a triangle end are not cut.
        /// </summary>
        private void CutFrameEnd(Document doc, EndFrameSegment rightFrameEnd,
            List<FamilyInstance> topBottomPlateBeams, bool isSteelFrame)
        {
            // A missing end segment is skipped, so the remaining steps of
            // CopeBeamsBetweenTopAndBottom, including the support stud cut, still run.
            if (rightFrameEnd != null && !rightFrameEnd.IsInTriangleEnd)
            {
                var originalBottomSegment = this.SearchBottomProfileSegment(rightFrameEnd.BottomUID);

                // A segment counts as cut when its curve is not parallel to LeftToRight in either
                // direction, which means it is sloped. A segment that cannot be found counts as
                // not cut.
                bool isOriginalBottomSegmentCut =
                    originalBottomSegment != null && !originalBottomSegment.ProfileCurve
                        .GetVector().IsVectorsEqualAnySide(
                            CommonWallFrameInfo.FrameV.LeftToRight);

                var originalTopSegment = this.SearchTopProfileSegment(rightFrameEnd.TopUID);

                bool isOriginalTopSegmentCut = originalTopSegment != null && !originalTopSegment.ProfileCurve
                    .GetVector().IsVectorsEqualAnySide(
                        CommonWallFrameInfo.FrameV.LeftToRight);


                List<FamilyInstance> topBottomPlateBeams2 = new List<FamilyInstance>();
                // Both plates straight: use the plate list from the caller. Only the top sloped:
                // use bottom plates only. Only the bottom sloped: use top plates only. Both
                // sloped: the list stays empty and no cut happens.
                if (!isOriginalBottomSegmentCut && !isOriginalTopSegmentCut)
                {
                    topBottomPlateBeams2 = topBottomPlateBeams;
                }
                else if (!isOriginalBottomSegmentCut)
                {
                    topBottomPlateBeams2 = GetTopBottomPlateBeamsForCoping(doc, true, false);
                }
                else if (!isOriginalTopSegmentCut)
                {
                    topBottomPlateBeams2 = GetTopBottomPlateBeamsForCoping(doc, false, true);
                }

                if (topBottomPlateBeams2.Any())
                {
                    TotalFrameCutUtils.CopeIntersectingBeams_OnlySpecifiedIntersecting(doc, rightFrameEnd.GetAllBeams(doc),
                        topBottomPlateBeams2, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                        CommonWallFrameInfo.ToolsSettings.CutBeams, isSteelFrame);
                }
            }
        }

        /// <summary>
        /// Copes the beams of each additional vertical support stud. The targets depend on the
        /// stud's cut type: the two bridging cut types cope against the passed frame beams, and any
        /// other type copes against the plates, but only when plate cutting is enabled.
        /// </summary>
        public void CutSupportStuds(Document doc, List<FamilyInstance> allFrameBeamsParticipatingInNoggingsCut,
            List<FamilyInstance> topBottomPlateBeams)
        {
            try
            {
                var isSteelFrame = GLOBAL_STATE.IsSteelTool();

                List<FamilyInstance> verticalSupportStudsBeams = GetAdditionalVerticalSupportBeams(doc, this);

                // Nothing is cut unless at least one support stud beam exists for this frame.
                if (verticalSupportStudsBeams.Any())
                {
                    foreach (AdditionalVerticalAdditionalStudCreateData additionalVerticalAdditionalStudCreateData in
                             AdditionalElementsManager.VerticalSupportStuds)
                    {
                        // The beam list is rebuilt for each stud and stays empty when the stud has
                        // no created segment or curve, so CopeBeamsNEW then has nothing to cope.
                        List<FamilyInstance> verticalSupportStudBeams = new List<FamilyInstance>();
                        if (additionalVerticalAdditionalStudCreateData.CreatedSegment != null &&
                            additionalVerticalAdditionalStudCreateData.CreatedSegment.ProfileCurve != null)
                        {
                            verticalSupportStudBeams.AddRange(
                                additionalVerticalAdditionalStudCreateData.CreatedSegment.GetAllBeams(doc));
                        }

                        if (additionalVerticalAdditionalStudCreateData.CutType ==
                            BridgingCutType.OtherElementsCutsBridgingElement)
                        {
                            // The stud's own beams are in the coped list, so BeamsToExcludeTotaly
                            // drops them from the support-stud exclusion even though
                            // excludeVerticalSupportStuds defaults to true.
                            CopeBeamsNEW(doc, verticalSupportStudBeams, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                                true,
                                allFrameBeamsParticipatingInNoggingsCut, true, false, null, true, false, false, false,
                                isSteelFrame);
                        }
                        else if (additionalVerticalAdditionalStudCreateData.CutType ==
                                 BridgingCutType.BridgingElementCutsOtherElements)
                        {
                            CopeBeamsNEW(doc, verticalSupportStudBeams, CommonWallFrameInfo.ToolsSettings.CopingDistance,
                                true,
                                allFrameBeamsParticipatingInNoggingsCut, true, false, null, true, false, false, false,
                                isSteelFrame);
                        }
                        else
                        {
                            // This branch passes the InverseTopBottomPlateCut setting as
                            // inverseEndCutting. The bridging branches pass false.
                            if (CommonWallFrameInfo.ToolsSettings.CutTopBottomPlates)
                            {
                                CopeBeamsNEW(doc, verticalSupportStudBeams,
                                    CommonWallFrameInfo.ToolsSettings.CopingDistance,
                                    true, topBottomPlateBeams, true, false, null, true, false,
                                    false, CommonWallFrameInfo.ToolsSettings.InverseTopBottomPlateCut, isSteelFrame);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }
        }

        #region Additional

        #region AdditionalHorizotal

        /// <summary>
        /// Reads from the totalWallFrame argument rather than this. Entries without a created
        /// segment or profile curve add nothing, and an exception returns whatever was collected up
        /// to that point.
        /// </summary>
        public IEnumerable<FamilyInstance> GetAdditionalHorizontalBeams(Document doc, TotalFrame totalWallFrame)
        {
            List<FamilyInstance> beamsForCope = new List<FamilyInstance>();

            try
            {
                if (totalWallFrame.AdditionalElementsManager != null &&
                    totalWallFrame.AdditionalElementsManager.Horizontal != null)
                {
                    foreach (AdditionalElementCreateData additionalElementCreateData in totalWallFrame
                                 .AdditionalElementsManager.GetAllHorizontal())
                    {
                        if (additionalElementCreateData.CreatedSegment?.ProfileCurve != null)
                        {
                            beamsForCope
                                .AddRange(additionalElementCreateData.CreatedSegment.GetAllBeams(doc));
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return beamsForCope;
        }

        #endregion

        #endregion

        /// <summary>
        /// Runs three cutters in sequence: the nogging cutter against the passed beams, the
        /// cut-opening nogging cutter against all frame beams without details, and the additional
        /// horizontal nogging cutter, whose result is not returned. The list that comes back
        /// combines the first two results.
        /// </summary>
        public List<FamilyInstance> CopeBridgingAndNogging(Document doc,
            List<FamilyInstance> allFrameBeamsToCutAgainstNoggings)
        {
            NoggingCutter noggingCutter = new NoggingCutter(this, doc, allFrameBeamsToCutAgainstNoggings);
            List<FamilyInstance> openingElements = noggingCutter.Cut();

            CutOpeningNoggingCutter cutOpeningNoggingCutter =
                new CutOpeningNoggingCutter(this, doc, GetAllFrameBeams(doc, false));
            List<FamilyInstance> cutOpeningNoggingsBeams = cutOpeningNoggingCutter.Cut();

            openingElements
                .AddRange(cutOpeningNoggingsBeams);

            new AdditionalHorizontalNoggingsCutter(this, doc).Cut();
            return openingElements;
        }

        /// <summary>
        /// Flattens each frame opening into its single openings. Only openings whose OpeningInfo
        /// resolves to a FamilyInstance in the document are kept, and an exception ends the scan
        /// with the instances found so far.
        /// </summary>
        public List<FamilyInstance> GetFrameOpeningElements(Document doc)
        {
            List<FamilyInstance> openingElements = new List<FamilyInstance>();
            try
            {
                foreach (FrameOpening frameOpening in FrameOpenings)
                {
                    foreach (FrameOpening singleFrameOpening in frameOpening.GetSingleFrameOpenings(false))
                    {
                        if (singleFrameOpening != null && singleFrameOpening.OpeningInfo != null)
                        {
                            if (singleFrameOpening.OpeningInfo.GetOpening(doc) is FamilyInstance familyInstance)
                            {
                                openingElements.Add(familyInstance);
                            }
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return openingElements;
        }

        /// <summary>
        /// Builds the exclusion list once, then copes each beam separately through
        /// TotalFrameCutUtils.CopeNew. Each call also receives the whole beamsForCope list, the
        /// same-frame-only setting, and the end search distance. One exception stops the loop, so
        /// later beams stay uncoped.
        /// </summary>
        public void CopeBeamsNEW(Document doc, List<FamilyInstance> beamsForCope,
            double copingDistance, bool useCut, List<FamilyInstance> allFrameBeams,
            bool onlyEnds = false, bool onlyBeamsInBBox = false,
            List<FamilyInstance> openingElements = null,
            bool filterOutColinear = true, bool cutPassedElementWithBbox = false,
            bool boundingBoxOnlyFromPassedAllBeams = false,
            bool inverseEndCutting = false, bool isSteel = false,
            bool removeFromBoundingBoxBeamsIntersectingAtEnds = false,
            bool excludeVerticalSupportStuds = true, bool excludeAllHorizontalNoggings = false)
        {
            try
            {
                List<FamilyInstance>
                    beamsToExclude = BeamsToExcludeTotaly(doc, beamsForCope, excludeVerticalSupportStuds, excludeAllHorizontalNoggings);

                foreach (FamilyInstance beamForCope in beamsForCope)
                {
                    TotalFrameCutUtils.CopeNew(this,
                        CommonWallFrameInfo.ToolsSettings.CutOnlyWithSameFrameBeams,
                        doc, beamForCope, copingDistance,
                        PlateFrameExtensionUtils.GetCutOnEndsSearchDistance(
                            this), useCut, allFrameBeams, onlyEnds,
                        onlyBeamsInBBox, openingElements,
                        beamsForCope, filterOutColinear,
                        cutPassedElementWithBbox,
                        beamsToExclude, boundingBoxOnlyFromPassedAllBeams,
                        inverseEndCutting, isSteel, removeFromBoundingBoxBeamsIntersectingAtEnds);
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Starts from the bracing and bracing-group beams, and optionally the vertical support
        /// studs. Any beam also being coped is then removed, matched by element Id.
        /// </summary>
        private List<FamilyInstance> BeamsToExcludeTotaly(Document doc, List<FamilyInstance> beamsForCope,
            bool excludeVerticalSupportStuds = true, bool excludeAllHorizontalNoggings = false)
        {
            List<FamilyInstance>
                beamsToExclude =
                    GetBracingBeams(doc);

            beamsToExclude.AddRange(GetBracingGroupBeams(doc));

            if (excludeVerticalSupportStuds)
            {
                beamsToExclude
                    .AddRange(GetAdditionalVerticalSupportBeams(doc, this));
            }

            // Horizontal noggings are added after this removal, so they stay excluded even when
            // they appear in beamsForCope. A bracing beam in beamsForCope, by contrast, is no
            // longer excluded.
            beamsToExclude.RemoveAll(x => beamsForCope.Any(y => y.Id == x.Id));

            if (excludeAllHorizontalNoggings)
            {
                beamsToExclude.AddRange(GetHorizontalNoggingBeams(doc));
            }

            return beamsToExclude;
        }

        /// <summary>
        /// Each beam is uncoped in its own try block, so one failure does not stop the remaining
        /// beams.
        /// </summary>
        public void UnCopeBeams(Document doc, List<FamilyInstance> beams)
        {
            foreach (FamilyInstance beam in beams)
            {
                try
                {
                    ExternalCommandCopingAlong.UnCope(doc, beam, 0, false);
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Goes through all frame beams, details included. For each instance, every coping returned
        /// by ElementInfoUtils.GetCopings is removed with RemoveCoping, but only while Core.isBeam
        /// accepts that instance. Instances with no coping set are skipped.
        /// </summary>
        public void UnCopeBeams(Document doc)
        {
            List<FamilyInstance> allBeamsParticipatedInNoggingsCut = GetAllFrameBeams(doc, true);

            foreach (FamilyInstance familyInstance in allBeamsParticipatedInNoggingsCut)
            {
                ElementSet copingBeams = ElementInfoUtils.GetCopings(familyInstance);
                if (copingBeams != null)
                {
                    foreach (Element element in copingBeams)
                    {
                        if (Core.isBeam(familyInstance))
                        {
                            familyInstance.RemoveCoping((FamilyInstance)element);
                        }
                    }
                }
            }
        }

        #endregion CopingBeams

        #region AllFrameElementsGetters

        /// <summary>
        /// Returns this frame's beams whose stud type is TopSupportHeaderStud.
        /// </summary>
        public List<FamilyInstance> GetAllSeparatelyPlacedElementsForCnc(Document doc)
        {
            return this.GetBeams(doc, new List<StudType>() { StudType.TopSupportHeaderStud });
        }

        /// <summary>
        /// Same list as GetAllFrameBeams with details included.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeamsParticipatingInNoggingsCut(Document doc)
        {
            return GetAllFrameBeams(doc, this);
        }

        public List<FamilyInstance> GetAllFrameBeams(Document doc, bool includeDetails = true)
        {
            return GetAllFrameBeams(doc, this, includeDetails);
        }

        #region GetElement

        /// <summary>
        /// Collects beams in a fixed order: plates, side segments, verticals, openings, T-joins,
        /// ridges, bottom node ridges, noggings, bracing, additional elements, details, then
        /// external elements. A null frame gives an empty list, and the result is not
        /// de-duplicated.
        /// </summary>
        public List<FamilyInstance> GetAllFrameBeams(Document doc, TotalFrame totalWallFrame, bool includeDetails = true)
        {
            List<FamilyInstance> result = new List<FamilyInstance>();
            if (totalWallFrame != null)
            {
                result.AddRange(totalWallFrame.GetAllTopPlateBeams(doc));
                // Bottom plate beams come from this frame, not from totalWallFrame.
                result.AddRange(GetAllBottomPlateBeams(doc));
                result.AddRange(totalWallFrame.GetAllSideSegmentsBeams(doc));
                result.AddRange(totalWallFrame.GetVerticalFrameBeams(doc));

                if (totalWallFrame.HasFrameOpenings())
                {
                    foreach (FrameOpening frameOpening in totalWallFrame.FrameOpenings)
                    {
                        result.AddRange(frameOpening.GetAllBeams(doc));
                    }
                }

                if (totalWallFrame.TJoinsManger != null)
                {
                    result.AddRange(totalWallFrame.TJoinsManger.GetAllBeams(doc));
                }

                result.AddRange(GetAllRidgeBeams(doc, totalWallFrame, RidgeType.Any));

                // Bottom node ridges are added only when the node, its ridge and the ridge curve
                // are all present, and they are added on top of the GetAllRidgeBeams result.
                if (totalWallFrame.BottomProfileNodes != null)
                {
                    foreach (BottomProfileNode bottomProfileNode in totalWallFrame.BottomProfileNodes)
                    {
                        if (bottomProfileNode != null && bottomProfileNode.Ridge != null
                                                      && bottomProfileNode.Ridge.ProfileCurve !=
                                                      null)
                        {
                            result.AddRange(bottomProfileNode.Ridge.GetAllBeams(doc));
                        }
                    }
                }

                List<NoggingsManager>
                    noggingManagers =
                        totalWallFrame.GetNoggingManagers(true, true, true, false);

                foreach (NoggingsManager noggingManager in noggingManagers)
                {
                    if (noggingManager != null)
                    {
                        result.AddRange(noggingManager.GetAllBeams(doc));
                    }
                }

                if (totalWallFrame.BracingManager != null)
                {
                    result.AddRange(totalWallFrame.BracingManager.GetAllBeams(doc));
                }

                if (totalWallFrame.BracingGroupManager != null)
                {
                    result.AddRange(totalWallFrame.BracingGroupManager.GetAllBeams(doc));
                }

                if (totalWallFrame.AdditionalElementsManager != null)
                {
                    // Vertical, horizontal and support-stud additional beams are read only when
                    // the additional elements manager exists.
                    result.AddRange(GetAdditionalVerticalBeams(doc, totalWallFrame, true));
                    result.AddRange(GetAdditionalHorizontalBeams(doc, totalWallFrame));
                    result.AddRange(GetAdditionalVerticalSupportBeams(doc, totalWallFrame));
                }

                // Hole, horizontal-detail, stud-detail and additional-detail beams are included
                // only when includeDetails is true. CopeBridgingAndNogging passes false to leave
                // them out of the cut-opening nogging cut.
                if (includeDetails)
                {
                    if (totalWallFrame.VerticalHoleManager != null)
                    {
                        result.AddRange(totalWallFrame.VerticalHoleManager.GetAllBeams(doc));
                    }

                    if (totalWallFrame.DetailsOnHorizontalManager != null)
                    {
                        result.AddRange(totalWallFrame.DetailsOnHorizontalManager.GetAllBeams(doc));
                    }

                    if (totalWallFrame.DetailsOnStudsJoistsManager != null)
                    {
                        result.AddRange(totalWallFrame.DetailsOnStudsJoistsManager.GetAllBeams(doc));
                    }

                    if (totalWallFrame.AdditionalDetailsManager != null)
                    {
                        result.AddRange(totalWallFrame.AdditionalDetailsManager.GetAllBeams(doc));
                    }

                }


                if (totalWallFrame.ExternalAdditionalFrameElements != null)
                {
                    // When the copied or added element set is null, an empty sequence is used, so
                    // a partly filled ExternalAdditionalFrameElements does not throw.
                    result.AddRange(totalWallFrame.ExternalAdditionalFrameElements?.CopiedFrameElements?.GetAllBeams(doc)
                                    ?? Enumerable.Empty<FamilyInstance>());
                }

                if (totalWallFrame.ExternalAdditionalFrameElements != null)
                {
                    result.AddRange(totalWallFrame.ExternalAdditionalFrameElements?.AddedExternalFrameElements?.GetAllBeams(doc)
                                    ?? Enumerable.Empty<FamilyInstance>());
                }

            }

            return result;
        }


        #endregion

        #endregion
    }
}
