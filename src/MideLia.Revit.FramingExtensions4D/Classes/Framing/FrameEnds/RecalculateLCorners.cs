/*
 * Recomputes a wall frame's first and last stud gaps when its start or end meets another wall in a
 * flush or L join, so the gaps take account of the part extension configured for the nearest
 * sheathing layer outside the framed layer. The class is built around one framing manager and
 * reads join types, layers and spacing values from it and from its frame. Each run stores a
 * FrameEndPreviousSheathingState on each joined end segment. The next run adds that stored
 * distance back before subtracting the new one, so repeated runs do not stack the shift.
 * IsRecalculateLCornersEnabled is the static check for whether the feature applies to a frame.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using Config = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Profiles;
using MideLia.Revit.Extentions.BID.WallJoins.Enums;
using MideLia.CompoundStructureExtensions.Classes;
using Castle.Core.Internal;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using MideLia.Utilities;
using MideLia.Geometry.Interfaces;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using MideLia.GeometryAnalyzer;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using MideLia.Revit.FramingExtensions4D.FramingModeling;
using MideLia.Revit.FramingExtensions4D.FramingModeling.Managers;
using MideLia.Revit.FramingExtensions4D.FramingJoins;
using JoinTypes = MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds
{
    /// <summary>
    /// Both fields are set once in the constructor, so if the manager's Frame is replaced later,
    /// this instance keeps working on the old frame.
    /// </summary>
    public class RecalculateLCorners
    {

        private readonly WallFramingManager _framingManager;
        private readonly TotalFrame totalWallFrame;
        public RecalculateLCorners(WallFramingManager framingManager)
        {
            _framingManager = framingManager;
            totalWallFrame = framingManager.Frame;
        }
        /// <summary>
        /// Returns true only when the end side has a flush or L join and a sheathing configuration
        /// was found; the start side never sets the result. Every exception is swallowed, so a
        /// failure returns whatever had been set before it.
        /// </summary>
        public bool RecalculateLExternalJoinFreeSpacing()
        {
            bool ret = false;
            try
            {
                if (_framingManager.WallConnectionInfo != null)
                {
                    double coreWidth = _framingManager.FrameHostProfile.GetCurrentLayerWidth();
                    bool isWood = totalWallFrame.GetConfigurationType() == Config.ConfigurationType.Wood;

                    // FLE counts as the flush join and L as the L join; only wall0's join type at
                    // each core end is checked.
                    bool isStartFlush = _framingManager.WallConnectionInfo.CoreStartInfo._wall0JoinType == JoinTypes.WallJoinType.FLE;
                    bool isEndFlush = _framingManager.WallConnectionInfo.CoreEndInfo._wall0JoinType == JoinTypes.WallJoinType.FLE;

                    bool isStartLMouseJoin = _framingManager.WallConnectionInfo.CoreStartInfo._wall0JoinType == JoinTypes.WallJoinType.L;
                    bool isEndLMouseJoin = _framingManager.WallConnectionInfo.CoreEndInfo._wall0JoinType == JoinTypes.WallJoinType.L;

                    // An end counts as ended when it is flush or L; only ended ends get a
                    // sheathing state and a spacing change.
                    bool startEnded = isStartFlush|| isStartLMouseJoin;
                    bool endEnded = isEndFlush || isEndLMouseJoin;

                    bool anyEnded = isStartFlush || isEndFlush || isStartLMouseJoin || isEndLMouseJoin;
                    bool bothEnded = startEnded && endEnded;
                   

                    // Both ends are re-spaced freely when either end is joined under Both spacing,
                    // when both ends are joined, or when the spacing is already FreeBoth.
                    // Otherwise the one joined end sets a Start or End spacing type below.
                    bool isSpacingPerLCornerLimit = (anyEnded && totalWallFrame.CommonWallFrameInfo.StudSpacingType == Config.SpacingType.Both) || bothEnded || totalWallFrame.CommonWallFrameInfo.StudSpacingType == Config.SpacingType.FreeBoth;
                    double externalEndOffset = 0;
                    double internalEndOffset = 0;
                    double sheithingsNotConfigurableToReduceOn = 0;
                    // An end with no flush or L join loses its stored state, so if it becomes
                    // joined later no stale distance is added back.
                    if (!startEnded)
                    {
                        totalWallFrame.GetLeftEndFrameSegment().PreviousSheathingState = null;
                    }
                    if (!endEnded)
                    {
                        totalWallFrame.GetRightEndFrameSegment().PreviousSheathingState = null;
                    }
                    bool someSheathingLayerSettings = false;
                    double sheithingsUntilFrontOfFirstSheathingLayerSettings = 0;

                    if (anyEnded)
                    {
                        bool directionCheck = true;
                        try
                        {
                            HostObjectAttrbutesAndLayerInfo t =
                            HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                                 _framingManager.FrameHost.ParentHost.GetHostObjectType(), null);
                            List<CompoundStructureLayerInfo> _allLayers = HostObjectProfileUtilities.GetAllLayers(_framingManager.FrameHost.ParentHost);
                            // If the framed layer is not found (index -1) or is the first layer,
                            // the first lookup below indexes below zero and throws; the empty
                            // catch then leaves every sum at zero and no settings found.
                            int mainLayerIndex = _allLayers.FindIndex(x => LayerComparer.IsEqual(_framingManager.FrameHost.Document, totalWallFrame.LayerInfo, x));
                            int counter = 1;
                            HostObjectLayerConfigVM preferableLayerToGetSettingsFor;
                            // Walks outward from the framed layer toward index 0, one layer per
                            // pass, until it meets a layer that has configuration and is
                            // sheathing, or passes the start of the list. Example: with layers
                            // [sheathing 12, membrane 1, core] and main index 2, pass 1 adds the
                            // membrane's 1 to both sums. Pass 2 finds the sheathing and adds 12
                            // only to the until-front sum, giving 1 and 13.
                            do
                            {
                                preferableLayerToGetSettingsFor = t.LayerInfo.Find(layer => LayerComparer.IsEqual(_framingManager.FrameHost.Document,
                                layer, _allLayers[mainLayerIndex - counter]));
                                if (preferableLayerToGetSettingsFor != null && preferableLayerToGetSettingsFor.FramingLayerType.IsSheathing())
                                {
                                    SheathingConfigurationVM layerSheathingConfiguration = SheathingSettingsConfigurationRepository.GetRepository().GetConfiguration(preferableLayerToGetSettingsFor);
                                    if (layerSheathingConfiguration != null)
                                    {
                                        someSheathingLayerSettings = true;
                                        // The start side takes the butt (flush) or L PartExtension
                                        // of the first layer in the outer-corner outer-sheathing
                                        // settings; the end side below takes the same values into
                                        // internalEndOffset and also sets the result.
                                        if (isStartFlush)
                                        {
                                            externalEndOffset = layerSheathingConfiguration.LConnectionSettings.OuterCornerOuterSheatingSettings.ButtConnectionFirstLayerSettings.PartExtension;
                                        }
                                        if (isEndFlush)
                                        {
                                            internalEndOffset = layerSheathingConfiguration.LConnectionSettings.OuterCornerOuterSheatingSettings.ButtConnectionFirstLayerSettings.PartExtension;
                                            ret = true;

                                        }

                                        if (isStartLMouseJoin)
                                        {
                                            externalEndOffset = layerSheathingConfiguration.LConnectionSettings.OuterCornerOuterSheatingSettings.LConnectionFirstLayerSettings.PartExtension;
                                        }
                                        if (isEndLMouseJoin)
                                        {
                                            internalEndOffset = layerSheathingConfiguration.LConnectionSettings.OuterCornerOuterSheatingSettings.LConnectionFirstLayerSettings.PartExtension;
                                            ret = true;

                                        }
                                    }
                                }
                                else
                                {
                                    // The `is var` pattern always matches, so every layer without
                                    // sheathing configuration adds its width here.
                                    if (_allLayers[mainLayerIndex - counter].Layer.Width is var layerWidth)
                                    {
                                        sheithingsNotConfigurableToReduceOn += layerWidth;
                                    }
                                }
                                // Counts every visited layer, including the sheathing layer that
                                // ends the loop.
                                if (_allLayers[mainLayerIndex - counter].Layer.Width is var width)
                                {
                                    sheithingsUntilFrontOfFirstSheathingLayerSettings += width;
                                }
                                counter++;
                            } while (directionCheck && ((preferableLayerToGetSettingsFor == null || !preferableLayerToGetSettingsFor.FramingLayerType.IsSheathing()) && mainLayerIndex - counter >= 0));

                            // Widths collected without finding a configured sheathing layer are
                            // discarded.
                            if (!someSheathingLayerSettings)
                            {
                                sheithingsUntilFrontOfFirstSheathingLayerSettings = 0;
                                sheithingsNotConfigurableToReduceOn = 0;
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Runs only when a configured sheathing layer was found; otherwise joined ends
                    // keep their old state and spacing unchanged.
                    if (someSheathingLayerSettings)
                    {
                        double layerReductionStart = 0;
                        double layerReductionEnd = 0;
                        FrameEndPreviousSheathingState currentStartSheathingState = null;
                        FrameEndPreviousSheathingState currentEndSheathingState = null;
                        FrameEndPreviousSheathingState startPreviousSheathingState = null;
                        FrameEndPreviousSheathingState endPreviousSheathingState = null;
                        if (startEnded)
                        {
                            // Passed into the state; it is false only for a flush join with a
                            // MepMouse connection.
                            bool useCenterLineInsteadOfRefRight = true;
                            double coreRightDistanceFromReferenceLineCore;
                            if (isStartFlush)
                            {
                                // For a flush join, the distance is the core-layer out value of
                                // the other wall (_wall1). Non-wood frames replace it with this
                                // frame's own core width. Layers outside the core that have no
                                // sheathing settings are then added.
                                HostObjectProfileUtilities.GetCoreLayerCurve((HostObject)_framingManager.WallConnectionInfo.CoreStartInfo._wall1, out coreRightDistanceFromReferenceLineCore);
                                if (!isWood)
                                {
                                    coreRightDistanceFromReferenceLineCore = coreWidth;
                                }
                                coreRightDistanceFromReferenceLineCore += sheithingsNotConfigurableToReduceOn;
                                if (_framingManager.WallConnectionInfo.CoreStartInfo._connectionType == WallConnectionType.MepMouse)
                                {
                                    // The reduction is the 2D distance from wall0's location-curve
                                    // end to the real core start, minus half the distance above.
                                    // For example, 150 - 200 / 2 = 50.
                                    layerReductionStart = _framingManager.WallConnectionInfo.CoreStartInfo._wall0.GetLocationCurveCurve().GetEndPoint(_framingManager.WallConnectionInfo.CoreStartInfo._wall0End).Get2DDistance(_framingManager.WallConnectionInfo.RealCoreStart) - coreRightDistanceFromReferenceLineCore / 2;
                                    useCenterLineInsteadOfRefRight = false;
                                }
                            }
                            else
                            {
                                // For an L join, the distance is the total width of the layers up
                                // to and including the first configured sheathing layer.
                                coreRightDistanceFromReferenceLineCore = sheithingsUntilFrontOfFirstSheathingLayerSettings;
                            }
                            try
                            {
                                // The state saved by the previous run is read first, so its
                                // distance can be added back before the new one is subtracted.
                                currentStartSheathingState = totalWallFrame.GetLeftEndFrameSegment().PreviousSheathingState;
                            }
                            catch
                            {

                            }
                            // The new state combines the start-side part extension, the core
                            // distance, the left side offset and any reduction; it is stored on
                            // the segment only at the end of the method.
                            startPreviousSheathingState = new FrameEndPreviousSheathingState(externalEndOffset, coreRightDistanceFromReferenceLineCore,
                                totalWallFrame.GetSideOffset(FrameSide.Left), layerReductionStart, useCenterLineInsteadOfRefRight);
                        }
                        if (endEnded)
                        {
                            // Mirrors the start branch for the end, using CoreEndInfo, RealCoreEnd
                            // and the right side offset.
                            bool useCenterLineInsteadOfRefLeft = true;
                            double coreLeftDistanceFromReferenceLineCore;
                            if (isEndFlush)
                            {
                                HostObjectProfileUtilities.GetCoreLayerCurve((HostObject)_framingManager.WallConnectionInfo.CoreEndInfo._wall1, out coreLeftDistanceFromReferenceLineCore);
                                if (!isWood)
                                {
                                    coreLeftDistanceFromReferenceLineCore = coreWidth;
                                }
                                coreLeftDistanceFromReferenceLineCore += sheithingsNotConfigurableToReduceOn;
                                if (_framingManager.WallConnectionInfo.CoreEndInfo._connectionType == WallConnectionType.MepMouse)
                                {
                                    layerReductionEnd = _framingManager.WallConnectionInfo.CoreEndInfo._wall0.GetLocationCurveCurve().GetEndPoint(_framingManager.WallConnectionInfo.CoreEndInfo._wall0End).Get2DDistance(_framingManager.WallConnectionInfo.RealCoreEnd) - coreLeftDistanceFromReferenceLineCore / 2;
                                    useCenterLineInsteadOfRefLeft = false;
                                }
                            }
                            else
                            {
                                coreLeftDistanceFromReferenceLineCore = sheithingsUntilFrontOfFirstSheathingLayerSettings;
                            }
                            try
                            {
                                currentEndSheathingState = totalWallFrame.GetRightEndFrameSegment().PreviousSheathingState;
                            }
                            catch
                            {

                            }
                            endPreviousSheathingState = new FrameEndPreviousSheathingState(internalEndOffset, coreLeftDistanceFromReferenceLineCore,
                                totalWallFrame.GetSideOffset(FrameSide.Right), layerReductionEnd, useCenterLineInsteadOfRefLeft);
                        }
                        if (isSpacingPerLCornerLimit)
                        {
                            // AssignStudSpacingType returns true when the type was not FreeBoth
                            // before, whatever this variable's name says. In that case each gap
                            // starts from the general Spacing instead of the stored DGL1 or DGR1.
                            bool isPreviousFreeBoth = AssignStudSpacingType(totalWallFrame, Config.SpacingType.FreeBoth);
                            if (startEnded)
                            {
                                double currentLeft = totalWallFrame.CommonWallFrameInfo.DGL1;
                                if (isPreviousFreeBoth)
                                {
                                    currentLeft = totalWallFrame.CommonWallFrameInfo.Spacing;
                                }
                                // Undo, then apply. If Spacing is 600 and the type switches to
                                // FreeBoth, with no stored state and a new distance of 20, DGL1
                                // becomes 600 - 20 = 580. A second run gives 580 + 20 - 20 = 580.
                                if (currentStartSheathingState != null)
                                {
                                    currentLeft = currentLeft + currentStartSheathingState.GetDistanceFromWallEndToSheetEnd();
                                }
                                totalWallFrame.CommonWallFrameInfo.DGL1 = currentLeft - startPreviousSheathingState.GetDistanceFromWallEndToSheetEnd();
                            }
                            if (endEnded)
                            {
                                double currentRight = totalWallFrame.CommonWallFrameInfo.DGR1;
                                if (isPreviousFreeBoth)
                                {
                                    currentRight = totalWallFrame.CommonWallFrameInfo.Spacing;
                                }
                                if (currentEndSheathingState != null)
                                {
                                    currentRight = currentRight + currentEndSheathingState.GetDistanceFromWallEndToSheetEnd();
                                }
                                totalWallFrame.CommonWallFrameInfo.DGR1 = currentRight - endPreviousSheathingState.GetDistanceFromWallEndToSheetEnd();
                            }
                            // Called after both first gaps are written, so it works from the
                            // updated DGL1 and DGR1.
                            totalWallFrame.RecalculateDGR1(_framingManager.FrameHost.Document, totalWallFrame.SideSegments, _framingManager.FrameHostProfile, totalWallFrame);
                        }
                        else if (startEnded)
                        {
                            // With only the start joined, the general Spacing itself is shifted
                            // the same undo-then-apply way and the type becomes Start; the
                            // end-only branch below does the same with End.
                            double previousSpace = totalWallFrame.CommonWallFrameInfo.Spacing;
                            if (currentStartSheathingState != null)
                            {
                                previousSpace = previousSpace + currentStartSheathingState.GetDistanceFromWallEndToSheetEnd();
                            }
                            AssignStudSpacingType(totalWallFrame, Config.SpacingType.Start);
                            totalWallFrame.CommonWallFrameInfo.Spacing = previousSpace - startPreviousSheathingState.GetDistanceFromWallEndToSheetEnd();
                            totalWallFrame.RecalculateDGR1(_framingManager.FrameHost.Document, totalWallFrame.SideSegments, _framingManager.FrameHostProfile, totalWallFrame);
                        }
                        else if (endEnded)
                        {
                            double previousSpace = totalWallFrame.CommonWallFrameInfo.Spacing;
                            if (currentEndSheathingState != null)
                            {
                                previousSpace = previousSpace + currentEndSheathingState.GetDistanceFromWallEndToSheetEnd();
                            }
                            AssignStudSpacingType(totalWallFrame, Config.SpacingType.End);
                            totalWallFrame.CommonWallFrameInfo.Spacing = previousSpace - endPreviousSheathingState.GetDistanceFromWallEndToSheetEnd();
                            totalWallFrame.RecalculateDGR1(_framingManager.FrameHost.Document, totalWallFrame.SideSegments, _framingManager.FrameHostProfile, totalWallFrame);
                        }
                        // The new states are stored last, after the spacing math has read the old
                        // ones, so the next run can undo exactly this shift.
                        if (startEnded)
                        {
                            try
                            {
                                totalWallFrame.GetLeftEndFrameSegment().PreviousSheathingState = startPreviousSheathingState;
                            }
                            catch
                            {

                            }
                        }
                        if (endEnded)
                        {
                            try
                            {
                                totalWallFrame.GetRightEndFrameSegment().PreviousSheathingState = endPreviousSheathingState;
                            }
                            catch
                            {

                            }
                        }
                    }
                }
            }
            catch
            {

            }
            return ret;
        }
        /// <summary>
        /// Sets the frame's stud spacing type and returns true when it differs from the type it had
        /// before.
        /// </summary>
        private bool AssignStudSpacingType(TotalFrame totalWallFrame, Config.SpacingType spacingType)
        {
            bool isPreviousEqual = totalWallFrame.CommonWallFrameInfo.StudSpacingType == spacingType;
            totalWallFrame.CommonWallFrameInfo.StudSpacingType = spacingType;
            return !isPreviousEqual;
        }
        /// <summary>
        /// True only when RecalculateFirstLastStudSpacing has a value that is true and the
        /// configuration is Wood or SecondaryFrame. A null frame or any exception gives false.
        /// </summary>
        public static bool IsRecalculateLCornersEnabled(TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame != null)
                {
                    var configurationType = totalWallFrame.GetConfigurationType();
                    return totalWallFrame.CommonWallFrameInfo.ToolsSettings.RecalculateFirstLastStudSpacing.HasValue && totalWallFrame.CommonWallFrameInfo.ToolsSettings.RecalculateFirstLastStudSpacing.Value && (configurationType == Config.ConfigurationType.Wood || configurationType == Config.ConfigurationType.SecondaryFrame);
                }
            }
            catch
            {

            }
            return false;
        }
    }
}
