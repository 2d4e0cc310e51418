/*
 * Stud editing commands that record flip, delete and move flags as settings on the framing beams
 * behind a selected stud, so the framing data carries the edit. Each command resolves the picked
 * stud to its frame segment through GetVerticalFrameSegment. It then sets the flag on the beam
 * with the stud's UniqueId, or on every beam of that segment when none matches. After that it
 * either changes the placed element directly or runs the frame updater, and finally persists the
 * frame. The static helpers CalculateFlipIfHasSettings, DeleteStudIfHasDeleteSetting and
 * MoveStudLineIfHasSettings read the same keys back. The restore command strips the move keys and
 * rebuilds the frame.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Services
{
    using Autodesk.Revit.UI;
    using Selection;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using DataClasses;
	using DataClasses.Opening;
    using Autodesk.Revit.DB;
    using Selection.Filters;
    using Utils;
    using FramingServices;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
    using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging;
    using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
    using MideLia.CollectionExtensions;
    using MideLia.ElementUtils;
    using MideLia.Geometry;

    /// <summary>
    /// Toggles a stored flip flag per beam and rotates the placed stud at once, so the model and
    /// the stored flag stay in step.
    /// </summary>
    public class FlipStudService
    {
        /// <summary>
        /// Settings key on FramingBeam; its boolean value means the beam is currently flipped.
        /// </summary>
        private const string FlipStudSettingKey = "FlipThisElement";
        /// <summary>
        /// Flips every selected stud frame by frame and persists each frame once after all its
        /// studs are handled. A true result from UpdateFrame ends the whole command as Cancelled,
        /// leaving later studs and frames untouched. An empty selection also yields Cancelled.
        /// </summary>
        public static Result PromtToFlipStuds(UIDocument uiDoc)
        {
            var poBacks = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new VerticalJoistOrStudLineSelectionFilter(uiDoc.Document), FramingLocalizationUtils.GetString("messageSelectStud"));
            foreach (var selectedHost in poBacks)
            {
                foreach (var frame in selectedHost.StudsInFrames)
                {
                    var framee = frame.Item2;
                    if (framee != null)
                    {
                        foreach (var selectedStud in frame.Item1)
                        {
                            // persistFrame is false because the frame is persisted once after this
                            // stud loop rather than once per stud.
                            FlipStud(framee, selectedStud, selectedHost.FrameHost, false);
                            // In short-update mode only the placed stud's rotation is refreshed;
                            // otherwise the full frame updater runs after each stud.
                            if (GLOBAL_SETTINGS.UseShortUpdateWerePossible)
                            {
                                UtilsWallPlus.RefreshSteelElementRotate(selectedStud);
                            }
                            else if (FramingUpdater.GetUpdaterForFrame(selectedHost.FrameHost, frame.Item2).UpdateFrame(frame.Item2, true))
                                return Result.Cancelled;
                        }
                        framee.PersistOn(selectedHost.FrameHost,framee.LayerInfo.MainLayer, false);
                    }
                }
            }
            return poBacks.Any() ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Returns false when the frame is null or the stud maps to no segment. Otherwise it
        /// toggles the flag, rotates the placed stud, optionally persists, and returns true.
        /// </summary>
        public static bool FlipStud(TotalFrame frame, FamilyInstance selectedStud, FramingHost frameHost,bool persistFrame = true)
        {
            if (frame != null)
            {
                // Split studs are accepted here; support studs, ridges and vertical noggings are
                // not. isSimpleMoveAndPin becomes true only for a split-stud match.
                var segment = DeleteStudService.GetVerticalFrameSegment(frame, selectedStud, out var isSimpleMoveAndPin, true);
                if (segment != null)
                {
                    // When no beam carries the stud's UniqueId, the flag is toggled on every beam
                    // of the segment, so they flip together.
                    var fb = segment.ProfileCurve.FramingBeamsMngr.Find(selectedStud.UniqueId);
                    if (fb != null)
                    {
                        // Toggling means a second flip clears the flag: false becomes true, and
                        // true becomes false again.
                        fb.SetSetting(FlipStudSettingKey, !fb.GetBoolSetting(FlipStudSettingKey));
                    }
                    else
                    {
                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x => x.SetSetting(FlipStudSettingKey, !x.GetBoolSetting(FlipStudSettingKey)));
                    }
                    // The rotation is applied to the placed element immediately, independent of
                    // any frame rebuild.
                    FlipRotate(frame.GetCreateBeamData(), selectedStud);
                    if (persistFrame)
                    {
                        frame.PersistOn(frameHost, frame.LayerInfo.MainLayer, false);
                    }
                    // Split-stud matches are pinned after the edit.
                    if (isSimpleMoveAndPin)
                    {
                        selectedStud.Pinned = true;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// With RotateFacingLeftToRight set, a flip passes the negated facing orientation to
        /// RotateBeam. An unflip passes the plain orientation, and the choice is reversed when the
        /// setting is off, so unFlip always uses the opposite direction of a flip.
        /// </summary>
        private static void FlipRotate(TotalFrame.CreateBeamSettings settings, FamilyInstance selectedStud,bool unFlip = false)
        {
            if (!unFlip)
            {
                if (settings.RotateFacingLeftToRight)
                {
                    DataClasses.DefaultConfig.CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation.Negate(), settings);
                    return;
                }
                DataClasses.DefaultConfig.CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation, settings);
            }
            else
            {
                if (settings.RotateFacingLeftToRight)
                {
                    DataClasses.DefaultConfig.CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation, settings);
                    return;
                }
                DataClasses.DefaultConfig.CommonTypeInfoBase.RotateBeam(selectedStud, selectedStud.FacingOrientation.Negate(), settings);
            }
            
        }

        /// <summary>
        /// Applies a stored flip to the rotation the rebuild would use. A flagged beam inverts it,
        /// so a stud flipped twice before a rebuild ends up unflipped, matching the placed stud.
        /// </summary>
        public static bool CalculateFlipIfHasSettings(FramingBeam fb, bool originalRotate180)
        {
            // A null beam or an unset flag returns the input unchanged. For example,
            // originalRotate180 true with the flag set returns false.
            if (fb != null && fb.GetBoolSetting(FlipStudSettingKey))
                return !originalRotate180;
            return originalRotate180;
        }

        

        /// <summary>
        /// Resets a flipped stud. It removes the flip key from all beams of the stud's segment and
        /// rotates the placed stud back. Split studs are accepted when resolving the segment.
        /// </summary>
        public static bool UnflipStudIfFlipped(FamilyInstance stud,TotalFrame frame)
        {
            var segment = DeleteStudService.GetVerticalFrameSegment(frame, stud, true);
            if (segment != null)
            {
                // The check uses HasSetting across all beams of the segment, not only the stud's
                // own beam.
                if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams.Any(x => x.HasSetting(FlipStudSettingKey)))
                {
                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x => 
                    {
                        x.RemoveSetting(FlipStudSettingKey);
                    });
                    // unFlip true picks the orientation opposite to the one FlipStud used for the
                    // same settings.
                    FlipRotate(frame.GetCreateBeamData(), stud, true);
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Marks studs as deleted in the frame data and removes them from the document. It also handles
    /// externally added studs and additional vertical stud groups.
    /// </summary>
    public class DeleteStudService
    {
        /// <summary>
        /// Settings key whose true value marks a beam as deleted. It is read back by
        /// DeleteStudIfHasDeleteSetting.
        /// </summary>
        public const string DeletedStudSettingKey = "DeleteThisElement";
        /// <summary>
        /// Studs found as frame segments are flagged and deleted. Studs without a segment are
        /// looked up as external or additional elements instead. The frame is persisted once per
        /// frame, and an empty selection yields Cancelled.
        /// </summary>
        public static Result PromtToDeleteStuds(UIDocument uiDoc)
        {
            var poBacks = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new OnlyVerticalStudOrJoistSelectionFilter(), FramingLocalizationUtils.GetString("messageSelectStud"));
            foreach (var selectedHost in poBacks)
            {
                foreach (var frame in selectedHost.StudsInFrames)
                {
                    var framee = frame.Item2;
                    if (framee != null)
                    {
                        foreach (var selectedStud in frame.Item1)
                        {
                            // Split studs are rejected here, while ridges and vertical noggings
                            // are accepted.
                            var segment = GetVerticalFrameSegment(framee, selectedStud, false,true,true);
                            if (segment != null)
                            {
                                var fb = segment.ProfileCurve.FramingBeamsMngr.Find(selectedStud.UniqueId);
                                if (fb != null)
                                {
                                    fb.SetSetting(DeletedStudSettingKey, true);
                                }
                                else
                                {
                                    segment.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x => x.SetSetting(DeletedStudSettingKey, true));
                                }
                                // The element is deleted after the flag is stored. In short-update
                                // mode no frame update follows.
                                uiDoc.Document.DeleteElement(selectedStud);
                                if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && FramingUpdater.GetUpdaterForFrame(selectedHost.FrameHost, frame.Item2).UpdateFrame(frame.Item2, true))
                                    return Result.Cancelled;
                            }
                            else//delete added elements
                            {
                                // The lookup receives null when the frame has no external
                                // additional elements. The ?. on Remove covers the same case.
                                var externalAddedElement = framee.SearchAddedExternalFreeStud(selectedStud.UniqueId, framee.ExternalAdditionalFrameElements?.CopiedFrameElements);
                                if (externalAddedElement != null)
                                {
                                    framee.ExternalAdditionalFrameElements?.CopiedFrameElements.Remove(selectedStud);
                                        externalAddedElement.ProfileCurve.RemoveAllBeams(uiDoc.Document);
                                }
                                // For an additional vertical stud, the whole group is marked for
                                // deletion. The group is keyed by the clicked element's GroupUid,
                                // but its members are filtered by the main element's GroupUid.
                                var additionalGroupElement = framee.SearchAdditionalVerticalStudCreateData(selectedStud.UniqueId);
                                if (additionalGroupElement != null)
                                {
                                    var mainGroupElement = DataClasses.AdditionalElement.AdditionalElementManager.GetMainGroupElementAdditionalStud(framee, additionalGroupElement);
                                    mainGroupElement.DeleteGroup = true;
                                    // This evaluates to null if either the manager or its Vertical
                                    // list is null.
                                    var filteredByGroupAddedElementes = framee.AdditionalElementsManager?.Vertical?.FindAll(x => x.GroupUid == mainGroupElement.GroupUid);
                                    var groupWithUidGroupMainElement =
                                        new DataClasses.AdditionalElement.Common.MyGrouping<string, MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalVerticalCreateData>(
                                            additionalGroupElement.GroupUid,
                                            filteredByGroupAddedElementes);
                                    DataClasses.AdditionalElement.Vertical.AdditionalStud.AdditionalStudUpdater.DeleteAdditionalVerticalGroupIfDeleteNeeded(framee, groupWithUidGroupMainElement, uiDoc.Document);

                                }
                            }
                        }
                        framee.PersistOn(selectedHost.FrameHost, framee.LayerInfo.MainLayer, false);
                    }
                }
            }
            return poBacks.Any() ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Convenience overload that never accepts vertical support studs and discards
        /// isSimpleMoveAndPin.
        /// </summary>
        public static IProfileCurve GetVerticalFrameSegment(TotalFrame selectedFrame, FamilyInstance selectedStud,  bool acceptSplitedStuds = false, bool acceptRidges = false, bool acceptVerticalNoggings = false)
        {
            return GetVerticalFrameSegment(selectedFrame, selectedStud, out bool isSimpleMoveAndPin, acceptSplitedStuds, false,acceptRidges, acceptVerticalNoggings);
        }

        /// <summary>
        /// Tries the lookups in a fixed order: vertical studs, bottom cripples, top cripples, then
        /// the optional split, support, ridge and nogging searches. Each later search runs only
        /// while nothing has been found, so the first match wins.
        /// </summary>
        public static IProfileCurve GetVerticalFrameSegment(TotalFrame selectedFrame, FamilyInstance selectedStud, out bool isSimpleMoveAndPin ,bool acceptSplitedStuds = false, bool acceptVerticalSupportStuds = false, bool acceptRidges = false, bool acceptVerticalNoggings = false)
        {
            isSimpleMoveAndPin = false;
            var segment = selectedFrame.SearchVerticalStud(selectedStud.UniqueId);
            if (segment == null) segment = selectedFrame.SearchBottomCrippleStuds(selectedStud.UniqueId);
            if (segment == null) segment = selectedFrame.SearchTopCrippleStuds(selectedStud.UniqueId);
            if (segment == null && acceptSplitedStuds )
            {
                var splitedSegment = selectedFrame.GetSplitedBeamSegmentBySplitedBeamSplitUid(selectedStud.UniqueId);
                if (splitedSegment != null)
                {
                    // Split beam segments are converted into a VerticalFrameSegment for the
                    // selected stud before being returned.
                    segment = VerticalFrameSegment.Convert(selectedStud, splitedSegment);
                    isSimpleMoveAndPin = true;
                }
            }
            if (segment == null && acceptVerticalSupportStuds)
            {
                segment = selectedFrame.SearchAdditionalVerticalSupportStud(selectedStud.UniqueId, true);
                if (segment != null)
                {
                    segment = VerticalFrameSegment.Convert(selectedStud, segment);
                }
                // isSimpleMoveAndPin is set to true whenever this branch runs.
                isSimpleMoveAndPin = true;
            }
            if (segment == null && acceptRidges)
            {
                // Top ridges are searched before bottom ridges. A hit is converted using the
                // stud's UniqueId.
                segment = selectedFrame.SearchTopRidgeStudsByBeamUid(selectedStud.UniqueId);
                if (segment == null) segment = selectedFrame.SearchBottomRidgeStudsByBeamUid(selectedStud.UniqueId);
                if (segment != null)
                {
                    segment = VerticalFrameSegment.Convert(selectedStud, segment, selectedStud.UniqueId);
                }
            }
            if (segment == null && acceptVerticalNoggings)
            {
                // Vertical noggings are returned unconverted and leave isSimpleMoveAndPin as it
                // was.
                segment = selectedFrame.SearchVerticalNoggingsByBeamUid(selectedStud.UniqueId);


            }
            return segment;
        }

        /// <summary>
        /// Returns true only when both arguments are non-null and the beam's delete flag is true.
        /// </summary>
        public static bool DeleteStudIfHasDeleteSetting(FramingBeam fb, Document doc, MideLia.Revit.FramingExtensions4D.Classes.Profile.ProfileCurve profileCurve, bool onlyFramingBeam = false)
        {
            if (fb != null && profileCurve != null && fb.GetBoolSetting(DeletedStudSettingKey))
            {
                // onlyFramingBeam removes just this beam's elements; otherwise every beam of the
                // profile curve is removed.
                if (onlyFramingBeam)
                {
                    fb.RemoveAll(doc);
                }
                else {
                    profileCurve.RemoveAllBeams(doc);
                } 
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Stores a move flag and distance per beam. Split and support studs are moved directly in the
    /// model, and other studs are moved by rebuilding their frame.
    /// </summary>
    public class MoveStudService
    {
        public const string MoveStudSettingKey = "MoveThisElement";
        /// <summary>
        /// Settings key holding the move distance as a double. MoveStudLineIfHasSettings multiplies
        /// it by a direction vector.
        /// </summary>
        public const string MoveStudDistanceSettingKey = "MoveDistanceThisElement";
        /// <summary>
        /// Handles one frame at a time. The move configuration is requested lazily, at most once
        /// per frame when it succeeds, and only after a stud resolves to a segment.
        /// </summary>
        public static Result PromtToMoveStuds(UIDocument uiDoc)
        {
            var poBacks = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc, new OnlyVerticalStudOrJoistSelectionFilter(), FramingLocalizationUtils.GetString("messageSelectStud"), null, false,true);
            foreach (var selectedHost in poBacks)
            {
                foreach (var frame in selectedHost.StudsInFrames)
                {
                    var framee = frame.Item2;
                    if (framee != null)
                    {
                        // config is reset for each frame, so the prompt is shown again for the
                        // next frame. If Get returns null, that stud is skipped and the prompt is
                        // retried on the next stud.
                        View.MoveStudConfiguration config = null;
                        var somethingChanged = false;
                        // Despite its name, false here means at least one stud needs a frame
                        // rebuild to apply its move.
                        bool mustUpdateFrame = true;
                        foreach (var selectedStud in frame.Item1)
                        {
                            
                            // Split studs and vertical support studs are accepted;
                            // isSimpleMoveAndPin reports whether the match came through those
                            // paths.
                            var segment = DeleteStudService.GetVerticalFrameSegment(framee, selectedStud, out bool isSimpleMoveAndPin,true,true);
                            if (segment != null)
                            {
                                if (config == null)
                                {
                                    config = View.MoveStudConfiguration.Get(uiDoc);
                                }
                                if (config != null)
                                {
                                    somethingChanged = true;
                                    var fb = segment.ProfileCurve.FramingBeamsMngr.Find(selectedStud.UniqueId);
                                    if (fb != null)
                                    {
                                        fb.SetSetting(MoveStudSettingKey, true);
                                        fb.SetSetting(MoveStudDistanceSettingKey, config.MoveDistance);
                                    }
                                    else
                                    {
                                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x => x.SetSetting(MoveStudSettingKey, true));
                                        segment.ProfileCurve.FramingBeamsMngr.FramingBeams.ForEach(x => x.SetSetting(MoveStudDistanceSettingKey, config.MoveDistance));
                                    }
                                    if (isSimpleMoveAndPin)
                                    {
                                        try
                                        {
                                            // The placed line is shifted along the frame's
                                            // LeftToRight vector by the distance. For example,
                                            // LeftToRight (1,0,0) and distance 0.5 give a shift of
                                            // (0.5,0,0). Any exception is swallowed, and the stud
                                            // is pinned regardless.
                                            selectedStud.AssignLocationCurve(selectedStud.GetLocationCurveLineAsCopy().CreateTransformed(Transform.CreateTranslation(framee.CommonWallFrameInfo.FrameV.LeftToRight * config.MoveDistance)), selectedStud.Symbol,  null, framee.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);

                                        }
                                        catch { }
                                        selectedStud.Pinned = true;
                                    }
                                    else
                                    {
                                        mustUpdateFrame = false;
                                    }
                                }
                            }
                        }
                        // The updater runs only when some stud was flagged without being moved
                        // directly. A true result cancels the whole command.
                        if (somethingChanged && !mustUpdateFrame)
                        {
                            if (FramingUpdater.GetUpdaterForFrame(selectedHost.FrameHost, frame.Item2).UpdateFrame(frame.Item2, true))
                                return Result.Cancelled;
                        }
                    }
                }
            }
            return poBacks.Any() ? Result.Succeeded : Result.Cancelled;
        }

        /// <summary>
        /// Returns insertLine unchanged when it or fb is null, or when the move flag is unset.
        /// </summary>
        public static Line MoveStudLineIfHasSettings(Line insertLine, FramingBeam fb, XYZ moveVector)
        {

            if (insertLine != null && fb != null && fb.GetBoolSetting(MoveStudSettingKey))
            {
                var val = fb.GetDoubleSetting(MoveStudDistanceSettingKey);
                // The shift is moveVector times the stored distance. For example, (0,1,0) with 2.0
                // gives (0,2,0). The Curve result is cast back to Line.
                insertLine = insertLine.CreateTransformed(Transform.CreateTranslation(moveVector * val)) as Line;
            }
            return insertLine;
        }

    }

    /// <summary>
    /// Undoes stored moves by clearing the move keys and rebuilding every frame of the selected
    /// hosts.
    /// </summary>
    public class MovedStudsRestoreService
    {
        public static Result PromtToRestoreMovedStuds(UIDocument uiDoc)
        {
            // Hosts and frames are resolved from either a selected stud or a selected host.
            var poBacks = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(uiDoc.Document, uiDoc, "");
            foreach (var selectedHost in poBacks)
            {
                foreach (var frame in selectedHost.Frames)
                {
                    // Keys are cleared before UpdateFrame so the rebuild places studs without the
                    // stored offset. A true update result cancels the command.
                    ClearMoveStudSetting(frame);
                    var result = FramingUpdater.GetUpdaterForFrame(selectedHost.FrameHost, frame).UpdateFrame(frame, true);
                    if (result)
                        return Result.Cancelled;
                }
            }
            // Returns Succeeded even when the selection is empty.
            return Result.Succeeded;
        }

        /// <summary>
        /// Clears only the two move keys, leaving flip and delete flags in place, on beams reached
        /// through vertical segment groups and cripple managers.
        /// </summary>
        private static void ClearMoveStudSetting(TotalFrame frame)
        {
            frame.VerticalSegmentGroups.SelectMany(x => x.Segments).SelectMany(x => x.ProfileCurve.GetAllFramingBeams()).ForEachExt(x => 
                {
                    x.RemoveSetting(MoveStudService.MoveStudSettingKey);
                    x.RemoveSetting(MoveStudService.MoveStudDistanceSettingKey);
                });
            var crippleMgrs = frame.GetAllCrippleManagers();
            crippleMgrs.SelectMany(x => x.GetAllSegments()).SelectMany(x => x.ProfileCurve.GetAllFramingBeams()).ForEachExt(x =>
            {
                x.RemoveSetting(MoveStudService.MoveStudSettingKey);
                x.RemoveSetting(MoveStudService.MoveStudDistanceSettingKey);
            });
        }
    }
}
