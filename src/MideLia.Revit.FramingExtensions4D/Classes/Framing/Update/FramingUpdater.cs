/*
 * Rebuilds the framing members of one frame on a host and keeps the frame data stored on that host
 * in step with the document. UpdateFrame is the main path. Init fixes _frame and a fresh
 * WallFramingManager. Sides, plates, openings, T joins, ridges and studs follow, then a second
 * plate pass, noggings, bracing, coping, details and marks, and PersistChanges writes the frame
 * back last. The short updates repeat only the plate part of that path. The alignment methods
 * first copy spacing from a main frame or from picked studs, then call back into UpdateFrame.
 * Almost every step swallows its own exceptions and checks the shared progress bar, so true means
 * the user cancelled and false covers both success and failure.
 */
using Ac.Mui;
using Ac.ProgressBar;
using Autodesk.Revit.DB;
using MideLia.CollectionExtensions;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Geometry.Comparers;
using MideLia.Repository.Classes;
using MideLia.Revit.Extentions.BID.WallJoins.Enums;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.Extentions.InsertElements;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.CurtainWall;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.AdditionalStud;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical.VerticalSupport;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.AdditionalOpeningUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cut;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Features.Numbering;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Allign;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Engines;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingRules;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.NonStandartBeamRotation;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Tweaks;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameIntersections;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging.MainFeatures;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging.MainFeatures.MiddlePointUpdater;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Nogging.Offset;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Parameters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Features.GhostStuds;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Timber;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.T;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Triangle;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Web;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Profile.CurtainWallModel;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.Services;
using MideLia.Revit.FramingExtensions4D.Classes.Services.RevitHelpers;
using MideLia.Revit.FramingExtensions4D.Classes.Services.Search;
using MideLia.Revit.FramingExtensions4D.Classes.Split;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.FrameElements;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using MideLia.Revit.FramingExtensions4D.Frame;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using MideLia.Utilities;
using MideLia.Utilities.Comparers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Localization = Ac.Mui.Localization;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// updates the frame
    /// </summary>
    public class FramingUpdater : IFrameUpdate
    {

        /// <summary>
        /// Public and static, so it is one value shared by every updater in the process, and it
        /// starts as true.
        /// </summary>
        public static bool UpdatingLeft = true;
        /// <summary>
        /// Holds at most one callback, set through SetBeforeHorizontalAdditionalCallback; a null
        /// value means nothing runs before the additional element updaters.
        /// </summary>
        private Action<WallFramingManager> _onBeforeUpdateHorizontalAdditional;
        /// <summary>
        /// Set by the private constructor and exposed through Doc; every document call in this
        /// class goes through it, including regeneration and element lookups by uid.
        /// </summary>
        private Document _doc;
        /// <summary>
        /// Handed to the plate updater factories through OpeningBoxes. Updaters created before the
        /// stud step of UpdateFrame receive whatever this holds then: an empty list on a new
        /// updater, or the protection boxes from an earlier run on the same updater.
        /// </summary>
        private List<OrientedXYZBox> _openingBoxes = new List<OrientedXYZBox>();
        /// <summary>
        /// Cached element-based opening boxes. UpdateFrame overwrites them after the stud step, and
        /// GetOpeningBoxesFromElements computes them only while the list is empty.
        /// </summary>
        private List<OrientedBoundingBoxFromElements> _openingBoxesFromElements = new List<OrientedBoundingBoxFromElements>();
        /// <summary>
        /// The host being framed, fixed at construction; its DirectFrameHost and ParentHost decide
        /// wall-only steps such as T joins and profile node boxes.
        /// </summary>
        private FramingHost _frameHost;
        /// <summary>
        /// The frame every step works on. Init replaces it, and so do the alignment methods, which
        /// set it to Frames[0] of the wall being aligned.
        /// </summary>
        public TotalFrame _frame;
        /// <summary>
        /// Rebuilt by Init and by the alignment methods; it carries the datum plane, framing
        /// symbols, host profile and needed top and bottom profile models that the steps read.
        /// </summary>
        public WallFramingManager _frameManager;
        /// <summary>
        /// Set once by a constructor. Its profile plane is the common plane for alignment
        /// projections, and its needed layer is the layer used to read joining walls for T join
        /// splits.
        /// </summary>
        private readonly HostObjectProfileInLayer _wallsProfile;

        /// <summary>
        /// The layer Init builds the manager for; it can stay null when no layer is passed and the
        /// host has no core layer.
        /// </summary>
        public CompoundStructureLayerInfo MainLayer;

        /// <summary>
        /// Built by PrepareSplitInfo from the wall's T connections, handed to every plate updater
        /// factory and searched by UpdateTJoins for gap splits per joining wall.
        /// </summary>
        public List<SegmentSplitInfo> _neededTJoinSplits;
        /// <summary>
        /// Plate splits from stored stud splits, free-distance splits and frame end splits;
        /// UpdateFrame rebuilds it after the studs move and pushes the new list into both plate
        /// updaters.
        /// </summary>
        public List<SegmentSplitInfo> _neededTopBottomPlateSplits;

        /// <summary>
        /// Lazily built by GetFramePolygon and kept for the rest of this updater's life.
        /// </summary>
        private FramePolygon _framePolygon;

        /// <summary>
        /// Replaced during the stud step of UpdateFrame; before that it holds whatever an earlier
        /// run left, or null on a new updater.
        /// </summary>
        public FrameBoxes FrameBoxes;

        /// <summary>
        /// Regenerates the vertical holes, details on horizontals, details on studs or joists, and
        /// additional details. Returns true only when the user cancels. An error in one group is
        /// swallowed and does not stop the next group.
        /// </summary>
        public bool UpdateDetails(bool isRunningFromSeparateAddDetailsCommand)
        {
            // Commits the running transaction first, so the detail updaters start from committed
            // geometry.
            GlobalTransaction.CommitTransactionWallPlus();

            // Each detail group sits in its own try, so a failure in one group still lets the
            // following groups run. The single | in each condition evaluates both operands: a
            // group runs when its stored UpdateHolesPositions is set or when the separate
            // add-details command is running, and it is skipped when its manager or settings are
            // null.
            try
            {
                //VerticalHolesA
                if (_frame.VerticalHoleManager?.VertHoleSettings != null
                    && (_frame.VerticalHoleManager.VertHoleSettings.UpdateHolesPositions | isRunningFromSeparateAddDetailsCommand))
                {
                    // The progress comment names the group being rebuilt, so the user can see
                    // which part of a long run is active.
                    Ac.ProgressBar.Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingVerticalHoles"));
                    // Regenerating before the updater is built makes it read geometry that already
                    // includes the changes made so far in this transaction.
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    // The updater takes the manager's datum plane and host, so _frameManager must
                    // already be set by Init, UpdateFrame or an align call; a null manager throws
                    // here and the group is skipped.
                    var verticalHolesUpdater = new VerticalHolesUpdater(_frameManager.DatumPlane, _frame, _frameManager.FrameHost, isRunningFromSeparateAddDetailsCommand);
                    // This updater passes itself as context and null for the last two arguments,
                    // the same call shape the studs and joists group uses below.
                    verticalHolesUpdater.CreateUpdateHoles(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile, this, null, null);
                }
            }
            catch { }

            // The cancel flag is read only while the bar is shown, so with no bar every group
            // runs, each guarded by its own try.
            if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
            {
                // Returning here leaves the later groups untouched; details already rebuilt by
                // earlier groups stay in the document.
                return true;
            }

            //Details on Horizontal Beams
            try
            {
                // The horizontal details manager is gated through its VertHoleSettings property
                // too, with the same either-or rule as the vertical holes.
                if (_frame.DetailsOnHorizontalManager?.VertHoleSettings != null
                    && (_frame.DetailsOnHorizontalManager.VertHoleSettings.UpdateHolesPositions | isRunningFromSeparateAddDetailsCommand))
                {
                    Ac.ProgressBar.Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingDetailsOnHor"));
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    // Same constructor arguments as the vertical hole updater; only the kind of
                    // detail differs.
                    var detailsOnHorizontalUpdater = new DetailsOnHorizontalUpdater(_frameManager.DatumPlane, _frame, _frameManager.FrameHost, isRunningFromSeparateAddDetailsCommand);
                    // Unlike the other two groups, this call takes no trailing null arguments.
                    detailsOnHorizontalUpdater.CreateUpdateHoles(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile, this);
                }
            }
            catch { }

            // Second cancel point, between the horizontal details and the studs or joists.
            if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
            {
                return true;
            }

            //Details on Studs or Ceiling Joists
            try
            {
                // The studs and joists group follows the same gate; its message text comes from
                // the framing localization helper instead of the shared one.
                if (_frame.DetailsOnStudsJoistsManager?.VertHoleSettings != null
                    && (_frame.DetailsOnStudsJoistsManager.VertHoleSettings.UpdateHolesPositions | isRunningFromSeparateAddDetailsCommand))
                {
                    Ac.ProgressBar.Progress.SetComment(FramingLocalizationUtils.GetString("messageUpdatingDetailsOnStuds"));
                    // Regenerating again lets this group see the holes and horizontal details that
                    // the groups above have just placed.
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    var detailsOnStudsUpdater = new DetailsOnStudsJoistsUpdater(_frameManager.DatumPlane, _frame, _frameManager.FrameHost, isRunningFromSeparateAddDetailsCommand);
                    detailsOnStudsUpdater.CreateUpdateHoles(_frameManager.FrameHost.Document, _frameManager.FrameHostProfile, this, null, null);
                }
            }
            catch { }

            //Additional Details 
            try
            {
                // A separate command enters this branch even when the manager is null; the null
                // access then throws and the catch below swallows it.
                if (_frame.AdditionalDetailsManager?.Settings != null | isRunningFromSeparateAddDetailsCommand)
                {
                    Ac.ProgressBar.Progress.SetComment(FramingLocalizationUtils.GetString("messageUpdatingDetailsOnStuds")); //message is the same as in Details on Studs
                    // Only the first additional tab is used; an empty tab list throws and is
                    // swallowed.
                    var creator = new AdditionalDetailsCreator(_frameManager, _frame.AdditionalDetailsManager.Settings.AdditionalTabs[0]);
                    // The creator was built from _frameManager, so it works on the frame that Init
                    // or the last align call fixed.
                    creator.Create(_frame.AdditionalDetailsManager);
                }
            }
            catch { }

            // No cancel check sits between the studs group and the additional details, so a cancel
            // pressed during either is noticed only here.
            if (Ac.ProgressBar.Progress.IsShown && Ac.ProgressBar.Progress.WasTerminatedByUser)
            {
                return true;
            }

            // False covers both a full run and runs where some groups threw and were skipped.
            return false;
        }

        /// <summary>
        /// The callback runs in UpdateAdditionalElements, before any additional element updater.
        /// </summary>
        public void SetBeforeHorizontalAdditionalCallback(Action<WallFramingManager> callback)
        {
            // Only one callback is kept; a second call replaces the first, and passing null turns
            // it off.
            _onBeforeUpdateHorizontalAdditional = callback;
        }

        /// <summary>
        /// Order: vertical additional studs, horizontal groups, support studs, blocks.
        /// </summary>
        public void UpdateAdditionalElements(TotalFrame frame, WallFramingManager frameManager, List<OrientedXYZBox> openingBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            // The manager is created only when it is still empty, so the updaters below never meet
            // a missing one.
            frame.InitAdditionalManagerIfEmpty();

            // The callback receives the manager passed to this method, which need not be the one
            // held in _frameManager.
            _onBeforeUpdateHorizontalAdditional?.Invoke(frameManager);
            // Vertical additional studs come first and receive both the protection boxes and the
            // element-based opening boxes.
            new AdditionalStudUpdater(frameManager.FrameHost.Document).UpdateVerticalAdditionalElements(this, frame, frameManager, openingBoxes, openingBoxesFromElements);
            // Horizontal groups receive only the protection boxes.
            new AdditionalHorizontalGroupUpdater(this).UpdateHorizontalAdditionalElements(frame, frameManager, openingBoxes);
            // Support studs read the opening settings that earlier steps set, so this call must
            // stay after those steps.
            new AdditionalVerticalSupportStudGroupUpdater(this).UpdateSupportStuds(openingBoxes, openingBoxesFromElements); //they must be updateted after the settings are fixed in OpeningsBase
            // Blocks use the cached frame polygon, which GetFramePolygon builds once per updater,
            // so it reflects the frame as it was at its first use.
            new AdditionalBlockUpdater(frameManager, GetFramePolygon()).Update();
        }

        /// <summary>
        /// Aligns the studs of allignFrame using one of its own studs, found by UniqueId. Returns
        /// true on cancel. Only Frames[0] is used, and an empty Frames list throws before the try.
        /// </summary>
        public bool UpdateStudAlignmentBySelectedStud(Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, string studUid)
        {
            // res stays false unless the alignment call below completes and reports true.
            var res = false;
            // The manager is built from Frames[0] before the cancel check, so the alignment always
            // runs on the first frame of the wall, even when the wall holds more than one.
            var wallFramingMngr = new WallFramingManager(_frameHost, allignFrame.Frames[0].LayerInfo.MainLayer);
            // A cancel left over from an earlier run returns true before any shared field changes.
            if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

            // Setting _frameManager and _frame lets FrameAllignUtils call back into this updater,
            // for example into UpdateFrame, with the same frame and manager.
            _frameManager = wallFramingMngr;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    // The stud is first searched among the frame's vertical studs by UniqueId; a
                    // null result is retried by beam uid inside the helper.
                    var vfs = allignFrame.Frames[0].SearchVerticalStud(studUid);
                    // The profile plane of _wallsProfile is the common plane into which the stud
                    // is projected.
                    res = UpdateStudAllignementBySelectedStudREFACTOR(
                        doc, allignFrame, allignWithFrame, studUid, wallFramingMngr, vfs, _wallsProfile.ProfilePlane);
                }

            }
            catch
            {
            }

            // An exception anywhere in the alignment leaves res false, which callers cannot tell
            // apart from a finished run that reported false.
            return res;
        }

        /// <summary>
        /// Same flow as UpdateStudAlignmentBySelectedStud, used for cripples.
        /// </summary>
        public bool AllignCripples(Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, string studUID)
        {
            var res = false;
            // The body matches UpdateStudAlignmentBySelectedStud step for step, so a change made
            // in one leaves the other as it was.
            var wallFramingMngr = new WallFramingManager(_frameHost, allignFrame.Frames[0].LayerInfo.MainLayer);
            if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
            _frameManager = wallFramingMngr;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    // Cripples are found through the same vertical stud search as full studs, with
                    // the beam uid lookup as the fallback.
                    var vfs = allignFrame.Frames[0].SearchVerticalStud(studUID);
                    res = UpdateStudAllignementBySelectedStudREFACTOR(
                        doc, allignFrame, allignWithFrame, studUID, wallFramingMngr, vfs, _wallsProfile.ProfilePlane);
                }

            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Aligns using one stud from outside the frame, spaced from the Start side only.
        /// </summary>
        public bool UpdateStudAllignementByExternalStud(Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, Element stud)
        {
            var res = false;
            // Same setup as the other align entry points: a manager for Frames[0] and both shared
            // fields replaced before the alignment.
            var wallFramingMngr = new WallFramingManager(_frameHost, allignFrame.Frames[0].LayerInfo.MainLayer);
            if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
            _frameManager = wallFramingMngr;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    // The picked stud's location curve is passed as it is; any projection into the
                    // profile plane is left to FrameAllignUtils.
                    var studCurve = stud.GetLocationCurveCurve();
                    // Null as the second curve together with Start spacing makes the alignment
                    // measure from the start side only; the stud's UniqueId is passed along with
                    // its curve.
                    res = FrameAllignUtils.UpdateStudAllignement(
                        this, doc, allignFrame, allignWithFrame, stud.UniqueId, wallFramingMngr, _wallsProfile.ProfilePlane,
                        studCurve,
                        null, SpacingType.Start, false);
                }
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// The line is shifted by half the stud width B along applyHalfBOffsetToSide, so the
        /// alignment is made to a stud face and not the centre line. For example, B = 0.15 shifts
        /// it by 0.075. No stud UniqueId is passed.
        /// </summary>
        public bool AlignStudsBySelectedStudFaceAndExternalFace(
            Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, Line lineToAllignTo, XYZ applyHalfBOffsetToSide)
        {
            var res = false;
            // Same setup as the other align entry points; the stud width B used for the shift
            // below comes from this new manager's symbols.
            var wallFramingMngr = new WallFramingManager(_frameHost, allignFrame.Frames[0].LayerInfo.MainLayer);
            if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
            _frameManager = wallFramingMngr;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    // The 'as Line' cast gives null when the transformed curve is not a Line; the
                    // null then reaches UpdateStudAllignement.
                    lineToAllignTo = lineToAllignTo
                        .CreateTransformed(Transform.CreateTranslation(applyHalfBOffsetToSide * (wallFramingMngr.FramingSymbols.VerticalStudSymbol.B / 2)))
                        as Line;
                    // An empty uid is passed because the reference is a shifted face line and not
                    // a stud element.
                    res = FrameAllignUtils.UpdateStudAllignement(
                        this, doc, allignFrame, allignWithFrame, "", wallFramingMngr, _wallsProfile.ProfilePlane,
                        lineToAllignTo,
                        null, SpacingType.Start, false);
                }
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Aligns between two external studs using both-side spacing.
        /// </summary>
        public bool UpdateStudAllignementByTwoExternalStud(
            Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, Element stud1, Element stud2)
        {
            var res = false;
            // Same setup as the other align entry points, built for the frame being aligned.
            var wallFramingMngr = new WallFramingManager(_frameHost, allignFrame.Frames[0].LayerInfo.MainLayer);
            if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
            _frameManager = wallFramingMngr;
            _frame = allignFrame.Frames[0];

            try
            {
                if (allignFrame.Frames[0] != null)
                {
                    // Both curves are read before the host check, so a stud without a location
                    // curve throws here and the outer catch returns false.
                    var studCurve = stud1.GetLocationCurveCurve();
                    var studCurve2 = stud2.GetLocationCurveCurve();

                    // Set only when both studs come from the same direct host and that host is the
                    // one being framed. If reading the stud data fails, it stays false.
                    bool external2StudsAreFromTheSameFrameHost = false;
                    try
                    {
                        // A null result for either stud leaves the flag false; the ids are
                        // compared only when both results exist.
                        var extractStud1Data = stud1.GetFramedHostObjectFromStud();
                        if (extractStud1Data != null)
                        {
                            var extractStud2Data = stud2.GetFramedHostObjectFromStud();
                            if (extractStud2Data != null && extractStud1Data.DirectFrameHost.Id == extractStud2Data.DirectFrameHost.Id)
                            {
                                // The flag ends true only when the shared direct host of the two
                                // studs is also the direct host of this updater.
                                external2StudsAreFromTheSameFrameHost = extractStud2Data.DirectFrameHost.Id == _frameHost.DirectFrameHost.Id;
                            }
                        }
                    }
                    catch { }

                    // The flag and stud1's UniqueId go to the two-stud overload, which uses Both
                    // spacing with the two curves.
                    res = UpdateStudAlignmentByTwoExternalStuds(doc, allignFrame, allignWithFrame, wallFramingMngr, studCurve, studCurve2, external2StudsAreFromTheSameFrameHost, stud1.UniqueId);
                }


            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Public so a caller that already holds the two curves can align without element lookups;
        /// it passes both curves with Both spacing and the given host flag.
        /// </summary>
        public bool UpdateStudAlignmentByTwoExternalStuds(
            Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, WallFramingManager wallFramingMngr, Curve studCurve, Curve studCurve2, bool externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe,
            string stud1UniqueId)
        {
            bool res = FrameAllignUtils.UpdateStudAllignement(
                 this, doc, allignFrame, allignWithFrame, stud1UniqueId, wallFramingMngr, _wallsProfile.ProfilePlane,
                 studCurve,
                 studCurve2, SpacingType.Both, externalStudsAreFromOtherFramesInSameFrameHostAsSelectedframe);

            return res;
        }

        /// <summary>
        /// Falls back to looking up the segment by beam UniqueId when the stud search gave nothing.
        /// It returns false without aligning when neither lookup finds a segment.
        /// </summary>
        private bool UpdateStudAllignementBySelectedStudREFACTOR(
             Document doc, WallAndFrames allignFrame, WallAndFrames allignWithFrame, string studUID, WallFramingManager wallFramingMngr, VerticalFrameSegment vfs,
            FrameDatumPlane commonPlane)
        {
            var res = false;

            // When the search by stud uid found no segment, a second lookup by beam uid on
            // Frames[0] is tried.
            if (vfs == null)
            {
                vfs = allignFrame.Frames[0].FindVerticalSegmentByBeamUid(studUID);
            }

            if (vfs != null)
            {
                // The stud element is read from the document by its uid; a missing element makes
                // the curve call throw, which the calling align methods catch.
                var studCurve = doc.GetElement(studUID).GetLocationCurveCurve();
                // Both spacing with no second curve, so only one stud sets the reference.
                res = FrameAllignUtils.UpdateStudAllignement(
                    this, doc, allignFrame, allignWithFrame, studUID, wallFramingMngr, commonPlane,
                    studCurve,
                    null, SpacingType.Both, false);
            }

            return res;
        }

        /// <summary>
        /// Always launches the follow-up UpdateFrame and drops the lock and centre point outputs.
        /// </summary>
        public bool UpdateStudAllignement(Document doc, TotalFrame frameToAllign, TotalFrame mainFrame, FramingHost frameHost)
        {
            var shouldUpdateElementsAfterAlign = true;
            return AlignByMainFrame(doc, frameToAllign, mainFrame, frameHost, shouldUpdateElementsAfterAlign, out _, out _);
        }

        /// <summary>
        /// Copies the main frame's spacing onto frameToAlign, so the studs of both frames line up
        /// in the profile plane. It reports whether the top profile centre point should be locked,
        /// which happens when two reference studs were found, together with that point for a later
        /// UpdateFrame.
        /// </summary>
        public bool AlignByMainFrame(Document doc, TotalFrame frameToAlign, TotalFrame mainFrame, FramingHost frameHost
            , bool launchUpdateOperation, out bool isProfileCenterPointLocked, out XYZ topProfileCenterPoint)
        {
            // The outputs are set first, so every early return, including the catch, reports an
            // unlocked, null point.
            isProfileCenterPointLocked = false;
            topProfileCenterPoint = null;
            var res = false;
            try
            {
                if (frameToAlign != null && mainFrame != null)
                {
                    // The spacing type is copied before anything else, so the opening branch and
                    // the spacing choice further down read the main frame's type.
                    frameToAlign.CommonWallFrameInfo.StudSpacingType = mainFrame.CommonWallFrameInfo.StudSpacingType;

                    var toolSettings = ToolSettings.GetConfig();
                    // Frames aligned by openings skip the stud matching: they take the main
                    // frame's spacing value directly and return.
                    if (StudsBetweenOpeningOptions.IsAlignByOpenings(frameToAlign))
                    {
                        frameToAlign.CommonWallFrameInfo.Spacing = mainFrame.CommonWallFrameInfo.Spacing;
                        if (launchUpdateOperation)
                        {
                            // Uses _frameManager, so it needs a manager set by an earlier Init or
                            // align call; a null one throws and the catch gives false.
                            res = UpdateFrame(frameToAlign, true, null, false, _frameManager.ProfileTopCenterPoint);
                        }

                        // Without launchUpdateOperation this returns false even though the spacing
                        // was copied onto the frame.
                        return res;
                    }
                }

                // A null frame skips the block above and reaches this code; a null frameToAlign
                // then throws on SideSegments and the catch returns false.
                const FrameSide startSide = FrameSide.Left;
                const FrameSide endSide = FrameSide.Right;
                var leftEndFrameSegment = frameToAlign.SideSegments.Find(x => x.Side == startSide);
                var rightEndFrameSegment = frameToAlign.SideSegments.Find(x => x.Side == endSide);
                // Both end segments are required to measure the frame; without them nothing
                // changes.
                if (rightEndFrameSegment == null || leftEndFrameSegment == null) return false;
                {
                    {
                        // The end lines are the profile curves of the two side segments, in the
                        // frame's own datum.
                        var startL = leftEndFrameSegment.ProfileCurve.GetLine();
                        var endL = rightEndFrameSegment.ProfileCurve.GetLine();

                        // B comes from _frameManager, so this needs a manager set earlier, and its
                        // stud symbol is used for both frames.
                        var thisB = _frameManager.FramingSymbols.VerticalStudSymbol.B;
                        var lOffset = thisB / 2;
                        var rOffset = thisB / 2;
                        double frameWidth = 0;
                        try
                        {
                            // When the frame width is unavailable or 0, it falls back to the
                            // distance between the end lines plus one stud width. For example,
                            // ends 3.0 apart with B = 0.15 give 3.15, and each side offset becomes
                            // 0.075.
                            frameWidth = TotalFrameUtils.GetFrameWidth(doc, frameToAlign.SideSegments, null, frameToAlign
                                , out lOffset, out rOffset);
                        }
                        catch { }

                        if (frameWidth == 0)
                        {
                            frameWidth = IntersectUtil.GetDistanceBetweenParallelLines(doc, startL, endL) + thisB;
                            lOffset = thisB / 2;
                            rOffset = thisB / 2;
                        }


                        // All points and lines below are projected onto this frame's profile
                        // plane, so the distances compare within one plane.
                        var vecToUseProfilePlane = _wallsProfile.ProfilePlane;

                        Curve studProfileCurve = null, studProfileCurve2 = null;

                        // The cast passes null into the projection when an end curve is not a
                        // Line.
                        var startLine = vecToUseProfilePlane.LineProjectationOnPlane(startL as Line);

                        var endLine = vecToUseProfilePlane.LineProjectationOnPlane(endL as Line);

                        // The scan direction is the main frame's start to end direction, so its
                        // studs are tested in the order the main frame lays them out.
                        var vec = mainFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                        // Stud uids stay "-1" when only virtual studs are found, so the same-side
                        // check below always fails for them.
                        GetStuds(doc, mainFrame, startLine, endLine, vec, out string first_stud_uid, out string second_stud_uid,
                            ref studProfileCurve, ref studProfileCurve2);

                        // Both flags stay false unless both reference studs are found in the same
                        // end group; they choose which main frame value replaces this frame's left
                        // spacing further down.
                        var shouldReverseMainFrameSpacingDLRs_ShouldChange_DL1_WithDR1 = false;
                        var shouldReverseMainFrameSpacingDLRs_ShouldChange_DR1_WithDL1 = false;

                        try
                        {
                            // The ordering and the same-side check need both curves; with a single
                            // reference stud they are skipped.
                            if (studProfileCurve != null && studProfileCurve2 != null)
                            {
                                // Sorts the two studs by frame direction, so the first curve is
                                // the one nearer the start.
                                var comparer = new CurveByDirectionComparer(frameToAlign.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
                                var orderedCurves = new List<Curve>() { studProfileCurve, studProfileCurve2 };
                                orderedCurves.Sort(comparer);
                                studProfileCurve = orderedCurves[0];
                                studProfileCurve2 = orderedCurves[1];
                                // When both reference studs belong to the same end group of the
                                // main frame, the DL1/DR1 value taken from that side is swapped in
                                // further down.
                                if (IsFirstAndSecondStudFromSameSide(first_stud_uid, second_stud_uid, mainFrame, out FrameSide side))
                                {
                                    if (side == FrameSide.Left)
                                    {
                                        shouldReverseMainFrameSpacingDLRs_ShouldChange_DR1_WithDL1 = true;
                                    }
                                    else if (side == FrameSide.Right)
                                    {
                                        shouldReverseMainFrameSpacingDLRs_ShouldChange_DL1_WithDR1 = true;
                                    }
                                }
                            }
                        }
                        catch
                        {
                        }

                        // A null first curve throws here, and the outer catch returns false.
                        var a1 = vecToUseProfilePlane.PointProjectionOnPlane(studProfileCurve.GetEndPoint(0)).GetXYZWithZ(0);


                        // lCur and rCur are the first endpoints of the two end lines, projected
                        // and flattened to Z = 0 to match a1.
                        var lCur = vecToUseProfilePlane.PointProjectionOnPlane(startL.GetEndPoint(0)).GetXYZWithZ(0);
                        // start keeps the left end point for the top centre distance computed near
                        // the end of this method.
                        var start = lCur;
                        var rCur = vecToUseProfilePlane.PointProjectionOnPlane(endL.GetEndPoint(0)).GetXYZWithZ(0);
                        // These are the side offsets of the frame being aligned, not of the main
                        // frame.
                        var ldis = frameToAlign.GetSideOffset(startSide);
                        var rdis = frameToAlign.GetSideOffset(endSide);
                        // GetDLRs takes a wall-and-frames pair, so a temporary pair holding only
                        // frameToAlign is built for it.
                        WallAndFrames wallAndFrames = new WallAndFrames(frameHost);
                        wallAndFrames.Frames.Add(frameToAlign);
                        // From the first stud's flattened point, the two end points, the widths
                        // and the offsets, GetDLRs gives max1 and min1, the two candidate spacing
                        // values used below.
                        FrameAllignUtils.GetDLRs(wallAndFrames, lOffset, rOffset, frameWidth,
                            a1, lCur, rCur, ldis, rdis, out bool ifequal1, out double max1, out double min1);

                        // With one reference stud min2 stays 0 and is never written to the frame,
                        // because both of its uses below need the second curve.
                        var min2 = 0d;
                        if (studProfileCurve2 != null)
                        {
                            var a2_1 = vecToUseProfilePlane.PointProjectionOnPlane(studProfileCurve2.GetEndPoint(0)).GetXYZWithZ(0);
                            FrameAllignUtils.GetDLRs(wallAndFrames, lOffset, rOffset, frameWidth,
                                a2_1, lCur, rCur, ldis, rdis, out bool ifequal2, out double max2, out min2);
                        }

                        // Start uses max1, End uses min1, Both and FreeBoth use the larger of the
                        // two.
                        if (frameToAlign.CommonWallFrameInfo.StudSpacingType == SpacingType.Start)
                        {
                            frameToAlign.CommonWallFrameInfo.Spacing = max1;
                        }
                        else if (frameToAlign.CommonWallFrameInfo.StudSpacingType == SpacingType.End)
                        {
                            frameToAlign.CommonWallFrameInfo.Spacing = min1;
                        }
                        else if (frameToAlign.CommonWallFrameInfo.StudSpacingType == SpacingType.Both || frameToAlign.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth)
                        {
                            // For example, max1 = 0.4 and min1 = 0.25 give a spacing of 0.4 under
                            // Both or FreeBoth.
                            frameToAlign.CommonWallFrameInfo.Spacing = (new List<double>() { max1, min1 }).Max();
                        }

                        var first_and_second_stud_from_same_side = false;

                        if (studProfileCurve2 != null)
                        {
                            // With a second stud the frame becomes FreeBoth, with the right value
                            // set from the second stud.
                            frameToAlign.CommonWallFrameInfo.StudSpacingType = SpacingType.FreeBoth;
                            // The right value takes min2 from the second stud; the left value is
                            // set next from the first stud.
                            frameToAlign.CommonWallFrameInfo.SetDGLR(FrameSide.Right, min2);
                        }
                        // At this point the left value is max1, whatever the spacing type chose
                        // above.
                        frameToAlign.CommonWallFrameInfo.SetDGLR(startSide, max1);
                        // DGR1 is recalculated from the width after DGL1 is set, so it stays
                        // consistent with the new left value.
                        frameToAlign.RecalculateDGR1(frameWidth, null);

                        if (studProfileCurve2 != null)
                        {
                            if (shouldReverseMainFrameSpacingDLRs_ShouldChange_DL1_WithDR1)
                            {
                                // Both reference studs lie in the main frame's right end group, so
                                // the main frame's DGL1 replaces max1 as the left value.
                                frameToAlign.CommonWallFrameInfo.SetDGLR(startSide, mainFrame.CommonWallFrameInfo.DGL1);
                            }
                            if (shouldReverseMainFrameSpacingDLRs_ShouldChange_DR1_WithDL1)
                            {
                                // Both lie in the left end group, so the main frame's DGR1
                                // replaces max1 as the left value; this runs after
                                // RecalculateDGR1, so the right value computed there is kept.
                                frameToAlign.CommonWallFrameInfo.SetDGLR(startSide, mainFrame.CommonWallFrameInfo.DGR1);
                            }

                            // Except for Wood, the top centre point is copied from the
                            // main frame, and a centre stud is requested when the main frame needs
                            // one between its offset start and end points.
                            if (frameToAlign.GetConfigurationType() != ConfigurationType.Wood)
                            {
                                // A manager for the main frame is built only to read its top
                                // centre point and its stud start and end points.
                                var frameManager = new WallFramingManager(_frameHost, mainFrame.LayerInfo.MainLayer);

                                // The main frame's top centre point is projected into this frame's
                                // profile plane and stored on _frameManager; UpdateFrame later
                                // sets it again and locks it.
                                _frameManager.ProfileTopCenterPoint = vecToUseProfilePlane.PointProjectionOnPlane(frameManager.ProfileTopCenterPoint);

                                vec = mainFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();

                                XYZ p1 = null, p2 = null;
                                // p1 and p2 are filled by the main frame's manager with the outer
                                // points for vertical stud placement along vec.
                                frameManager.GetStartEndPointsForVerticalStudPlacement(mainFrame, vec, ref p1, ref p2);

                                // Moves p1 and p2 inward by the main frame's side offsets before
                                // measuring, so the centre check uses the span between the
                                // offsets.
                                p1 = p1 + mainFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ() * mainFrame.GetSideOffset(FrameSide.Left);
                                p2 = p2 + mainFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate() * mainFrame.GetSideOffset(FrameSide.Right);

                                // The check takes the main frame's SPLM and the distance on the
                                // datum surface between the two offset points along its left to
                                // right direction.
                                if (_frameManager.IsStudInCenterNeeded(mainFrame.CommonWallFrameInfo.SPLM,
                                    mainFrame,
                                    _frameManager.DatumPlane.GetDistanceOnSurface(p1, p2, mainFrame.CommonWallFrameInfo.FrameV.LeftToRight)))
                                {
                                    frameToAlign.CommonWallFrameInfo.StudOnCenterIsRequiredByAllign = true;
                                }

                                // The distance is measured from the left end minus the left
                                // offset, so it runs from the first stud centre.
                                frameToAlign.CommonWallFrameInfo.TopProfileCenterPointDistanceFromStart = start.GetDistance(_frameManager.ProfileTopCenterPoint, _frameManager.Frame.CommonWallFrameInfo.FrameV.LeftToRight) - lOffset;
                            }
                        }
                        // The point is locked only with two reference studs; a single stud leaves
                        // the centre point free.
                        isProfileCenterPointLocked = studProfileCurve2 != null;
                        topProfileCenterPoint = _frameManager.ProfileTopCenterPoint;

                        if (launchUpdateOperation)
                        {
                            // The frame is rebuilt with the new spacing, and the lock and point
                            // are carried into the fresh manager that UpdateFrame makes.
                            res = UpdateFrame(frameToAlign, true, null, isProfileCenterPointLocked, topProfileCenterPoint);
                        }


                    }

                }

            }
            catch
            {
            }

            // False on every path without an update, and on any exception.
            return res;
        }

        /// <summary>
        /// Picks reference studs from the main frame: the first and last studs lying between the
        /// two end lines, for Both and FreeBoth spacing. Otherwise it picks the second stud between
        /// them, or the first when that is the only one. Falls back to virtual segments when no
        /// studs exist.
        /// </summary>
        private static void GetStuds(Document doc, TotalFrame mainFrame, Line startL, Line endL, XYZ vec, out string firstStudUid, out string secondStudUid, ref Curve studProfileCurve, ref Curve studProfileCurve2)
        {
            // Placed vertical beams of the main frame, in the order the frame returns them.
            var all_studs = mainFrame.GetVerticalFrameBeams(doc);
            // The placeholders stay when no stud qualifies, when virtual segments are used, and in
            // the single-stud branch below.
            firstStudUid = "-1";
            secondStudUid = "-1";

            // With no placed studs, calculated segments stand in and no uids are set.
            if (!all_studs.Any())
            {
                GetVirtualStuds(doc, mainFrame, startL, endL, vec, ref studProfileCurve, out studProfileCurve2);
            }
            else
            {
                // Both and FreeBoth spacing take one reference stud near each end of the span.
                if (mainFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.Both
                            || mainFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth)
                {
                    foreach (var i in all_studs)
                    {
                        var curve = i.GetLocationCurveLineAsCopy(); // NO TRANSFORM NEEDED, CURVES HAVE THE SAME DATUM;
                        // A stud is between the ends when the signed distances to the two end
                        // lines have opposite signs.
                        if ((startL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0) !=
                            (endL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0))
                        {
                            // The first qualifying stud in list order becomes the first reference,
                            // and its uid is recorded.
                            studProfileCurve = curve;
                            firstStudUid = i.UniqueId;
                            break;
                        }
                    }

                    // Reversing the list in place makes the second search find the last qualifying
                    // stud.
                    all_studs.Reverse();

                    // After the reversal the same test picks the last qualifying stud; with one
                    // qualifying stud both references are the same curve and the same uid.
                    foreach (var i in all_studs)
                    {
                        var curve = i.GetLocationCurveLineAsCopy(); // NO TRANSFORM NEEDED, CURVES HAVE THE SAME DATUM;
                        if ((startL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0) !=
                            (endL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0))
                        {
                            studProfileCurve2 = curve;
                            secondStudUid = i.UniqueId;
                            break;
                        }
                    }

                }
                else
                {
                    // For Start or End spacing only one reference is taken, no uid is recorded,
                    // and the second curve keeps the value passed in.
                    FamilyInstance studFromStartSide = null;
                    foreach (var i in all_studs)
                    {
                        var curve = i.GetLocationCurveLineAsCopy(); // NO TRANSFORM NEEDED, CURVES HAVE THE SAME DATUM;
                        if ((startL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0) !=
                            (endL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0))
                        {
                            // The first qualifying stud is remembered and the loop goes on; the
                            // second one replaces the curve and stops. For qualifying studs A, B
                            // and C the result is B, and a lone qualifying stud is used itself.
                            if (studFromStartSide == null)
                            {
                                studFromStartSide = i;
                                studProfileCurve = curve;
                                continue;
                            }
                            else
                            {
                                studProfileCurve = curve;
                                break;
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// The same selection as GetStuds, applied to calculated vertical segments for when the
        /// main frame has no placed studs.
        /// </summary>
        private static void GetVirtualStuds(Document doc, TotalFrame mainFrame, Line startL, Line endL, XYZ vec, ref Curve studProfileCurve, out Curve studProfileCurve2)
        {
            // The second curve starts null and is set only in the Both branch.
            studProfileCurve2 = null;
            // A failure in the segment calculation leaves studProfileCurve as the caller passed it
            // in.
            try
            {
                // The segments are calculated for the main frame through OpeningUpdater, with a
                // manager built for that frame.
                var vertical_frame_segments = OpeningUpdater.GetVerticalSegments(doc, mainFrame, WallFramingManager.GetFrameManager(mainFrame, doc));
                if (mainFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.Both
                        || mainFrame.CommonWallFrameInfo.StudSpacingType == SpacingType.FreeBoth)
                {
                    foreach (var i in vertical_frame_segments)
                    {
                        var curve = i.ProfileCurve.GetLine(); // NO TRANSFORM NEEDED, CURVES HAVE THE SAME DATUM;
                        if ((startL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0) !=
                            (endL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0))
                        {
                            studProfileCurve = curve;
                            break;
                        }
                    }
                    // The second search runs over the reversed list, so it takes the last
                    // qualifying segment.
                    vertical_frame_segments.Reverse();
                    foreach (var i in vertical_frame_segments)
                    {
                        var curve = i.ProfileCurve.GetLine(); // NO TRANSFORM NEEDED, CURVES HAVE THE SAME DATUM;
                        if ((startL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0) !=
                            (endL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0))
                        {
                            studProfileCurve2 = curve;
                            break;
                        }
                    }
                }
                else
                {

                    // Same first-then-second pick as in GetStuds, applied to segments.
                    VerticalFrameSegment vertical_frame_segment_from_start_side = null;
                    foreach (var i in vertical_frame_segments)
                    {
                        var curve = i.ProfileCurve.GetLine(); // NO TRANSFORM NEEDED, CURVES HAVE THE SAME DATUM;
                        if ((startL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0) !=
                            (endL.GetEndPoint(0).GetDistanceWithSign(curve.GetEndPoint(0), vec) < 0))
                        {
                            if (vertical_frame_segment_from_start_side == null)
                            {
                                vertical_frame_segment_from_start_side = i;
                                studProfileCurve = curve;
                                continue;
                            }
                            else
                            {
                                studProfileCurve = curve;
                                break;
                            }
                        }
                    }

                }
            }
            catch { }


        }



        /// <summary>
        /// True when both uids belong to beams in the same end group, Left checked before Right.
        /// The "-1" placeholders never match a beam.
        /// </summary>
        private bool IsFirstAndSecondStudFromSameSide(string firstStudUid, string secondStudUid, TotalFrame mainFrame, out FrameSide side)
        {
            // Undefined goes out with false on every path that finds no common group.
            side = FrameSide.Undefined;
            try
            {
                // A null or blank uid ends the check at once.
                if (!string.IsNullOrWhiteSpace(firstStudUid) && !string.IsNullOrWhiteSpace(secondStudUid))
                {
                    if (mainFrame.VerticalSegmentGroups != null)
                    {
                        // Find returns the first group for each side, so only that group is
                        // checked for the side.
                        VerticalFrameSegmentGroup leftSideSegmentGroup = mainFrame.VerticalSegmentGroups.Find(x => x.Side == FrameSide.Left);
                        VerticalFrameSegmentGroup rightSideSegmentGroup = mainFrame.VerticalSegmentGroups.Find(x => x.Side == FrameSide.Right);

                        if (leftSideSegmentGroup != null)
                        {
                            // A segment counts only when its profile curve has a beams manager
                            // that holds a beam with this uid.
                            bool firstStudIsFromSegmentGroup =
                                leftSideSegmentGroup.Segments.Any(x => x.ProfileCurve?.FramingBeamsMngr != null
                                                && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(firstStudUid));

                            bool secondStudIsFromSegmentGroup =
                                leftSideSegmentGroup.Segments.Any(x => x.ProfileCurve?.FramingBeamsMngr != null
                                                && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(secondStudUid));

                            // Both uids must be in the same group; one on each side gives false.
                            if (firstStudIsFromSegmentGroup && secondStudIsFromSegmentGroup)
                            {
                                side = FrameSide.Left;
                                return true;
                            }
                        }

                        // The right group is checked only when the left group did not hold both
                        // uids.
                        if (rightSideSegmentGroup != null)
                        {
                            bool firstStudIsFromSegmentGroup =
                                rightSideSegmentGroup.Segments.Any(x => x.ProfileCurve?.FramingBeamsMngr != null
                                                && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(firstStudUid));

                            bool secondStudIsFromSegmentGroup =
                                rightSideSegmentGroup.Segments.Any(x => x.ProfileCurve?.FramingBeamsMngr != null
                                                && x.ProfileCurve.FramingBeamsMngr.IsBeamPresent(secondStudUid));

                            if (firstStudIsFromSegmentGroup && secondStudIsFromSegmentGroup)
                            {
                                side = FrameSide.Right;
                                return true;
                            }
                        }
                    }
                }

            }
            catch { }


            return false;
        }

        /// <summary>
        /// Public and static, so one value is shared by every updater; it starts as true.
        /// </summary>
        public static bool UPDATE_RIDGE_BEAMS = true;

        /// <summary>
        /// Builds the top and bottom plate splits at the frame ends. A split is made at the Nth
        /// stud, counted from each end, when the split mode is JoinTopAndBottom and the stud is
        /// within half the frame width of that end. A position of 0 means no split.
        /// </summary>
        internal List<SegmentSplitInfo> ApplyFrameEndsSplitSettings()
        {
            // An empty list comes back when end splits are off, when no end qualifies, or when
            // anything fails.
            var res = new List<SegmentSplitInfo>();
            try
            {
                // The global switch depends on the frame's configuration type and the document.
                if (GLOBAL_SETTINGS.IsFrameEndSplitsEnabled(_frame.GetConfigurationType(), _doc))
                {

                    // The frame width sets the limit for valid split studs: half of it, measured
                    // from each end.
                    var frameWidth = TotalFrameUtils.GetFrameWidth(_doc, _frameManager.Frame.SideSegments, _frameManager.FrameHostProfile, _frameManager.Frame);
                    // Verticals for split purposes carry both the line and the beam, so a split
                    // can be tied to the stud's uid.
                    var frame_verticals = TotalFrameUtils.GetFrameVerticalsForSplitPurposes(_frameManager.Frame, _doc);


                    // Both ends are read from the manager's frame, which Init set to _frame.
                    var leftEnd = _frameManager.Frame.GetLeftEndFrameSegment();
                    var rightEnd = _frameManager.Frame.GetRightEndFrameSegment();

                    // A SplitAtStudPossition of 0 turns off the split at this end.
                    if (leftEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition != 0)
                    {
                        if (leftEnd.ConnectionConfig.FrameJoinSpitInfo.SplitType == SplitMode.JoinTopAndBottom)
                        {
                            // Ordering starts at the left end's profile start point and runs left
                            // to right, so studs nearer the left end come first.
                            var ordered_verticals = OrderVerticals(frame_verticals, leftEnd.ProfileCurve.GetStartPoint(), _frameManager.DatumPlane.LeftToRight);
                            // SplitAtStudPossition is 1-based: position 2 takes index 1, which
                            // needs at least 2 ordered verticals.
                            if (ordered_verticals.Count() > leftEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition - 1)
                            {
                                var splittingStudLine = ordered_verticals[leftEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition - 1].SegmentLine;
                                // The stud's uid is stored in the split, so later recalculations
                                // can find the stud again or drop the split.
                                var splittingStudUid = ordered_verticals[leftEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition - 1].SegmentBeam.UniqueId;
                                // A stud at or past half the frame width from this end is not used
                                // for the split.
                                if (IsValidSplitAtStudDistance(leftEnd, splittingStudLine, frameWidth))
                                {
                                    SegmentSplitInfo split =
                                        CreateSplitFromFrameEndSplitSettings(splittingStudLine, splittingStudUid, leftEnd.ConnectionConfig.FrameJoinSpitInfo, true);
                                    if (split != null)
                                        res.Add(split);
                                }
                            }
                        }
                    }

                    if (rightEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition != 0)
                    {
                        if (rightEnd.ConnectionConfig.FrameJoinSpitInfo.SplitType == SplitMode.JoinTopAndBottom)
                        {
                            // The right end counts inward, so the direction is reversed.
                            var ordered_verticals = OrderVerticals(frame_verticals, rightEnd.ProfileCurve.GetStartPoint(), _frameManager.DatumPlane.LeftToRight.Negate());
                            // Same count rule as at the left end, applied to the order counted
                            // from the right end.
                            if (ordered_verticals.Count() > rightEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition - 1)
                            {
                                var splittingStudLine = ordered_verticals[rightEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition - 1].SegmentLine;
                                var splittingStudUid = ordered_verticals[rightEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition - 1].SegmentBeam.UniqueId;
                                if (IsValidSplitAtStudDistance(rightEnd, splittingStudLine, frameWidth))
                                {
                                    // false records that this split comes from the right end.
                                    SegmentSplitInfo split = CreateSplitFromFrameEndSplitSettings(splittingStudLine, splittingStudUid, rightEnd.ConnectionConfig.FrameJoinSpitInfo, false);
                                    if (split != null)
                                        res.Add(split);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return res;
        }

        /// <summary>
        /// Verticals at the same signed distance, by the comparer's tolerance, are merged and the
        /// first one is kept. The result is sorted by signed distance from startPoint along the
        /// vector.
        /// </summary>
        public static List<LineBeamAndSegmentUID> OrderVerticals(List<LineBeamAndSegmentUID> frameVerticals, XYZ startPoint, XYZ vector)
        {
            // Grouping by the comparer's tolerance merges verticals at one position into one
            // entry. For example, signed distances 0.5, 0.5 and 1.2 give two groups, ordered 0.5
            // then 1.2, and the first vertical at 0.5 is kept.
            var res = frameVerticals
                .GroupBy(vertical => PointUtils.GetDistanceInVerctorWithSign(startPoint, vertical.SegmentLine.GetMiddlePointOfCurve(), vector), new DoubleEqualityComparer())
                .OrderBy(x => x.Key)
                .Select(group => group.FirstOrDefault())
                .ToList();

            return res;
        }

        /// <summary>
        /// Called for both ends despite the parameter name, and also from the shorten code; the
        /// distance runs along LeftToRight from the end's start point to the stud's middle point.
        /// </summary>
        private bool IsValidSplitAtStudDistance(EndFrameSegment leftEnd, Line studSplittingLine, double frameWidth)
        {
            // For example, with a width of 4.0 the stud must be closer than 2.0 to the end.
            return leftEnd.ProfileCurve.GetStartPoint().GetDistance(studSplittingLine.GetMiddlePointOfCurve(), _frameManager.DatumPlane.LeftToRight) < frameWidth / 2;
        }

        /// <summary>
        /// The split plane goes through the stud start point with its normal along LeftToRight. It
        /// is tagged with the stud uid so RecalculateNeedTopBottomPlateSplits can re-place it, or
        /// drop it when the stud is gone.
        /// </summary>
        private SegmentSplitInfo CreateSplitFromFrameEndSplitSettings(
            Line studSplittingLine, string studSplittingUid, FrameJoinSplitData frameEndSplitData, bool splitIsFromLeftFrameEnd)
        {
            // A split object is returned even for a null line, carrying only its default values.
            var res = new SegmentSplitInfo();
            if (studSplittingLine != null)
            {
                // The split covers all plates and is marked as a top and bottom plate split.
                res.SplitPlateType = SplitPlateTypes.All;
                res.SplitReason = SplitReasons.TopBottomPlateSplit;
                // The plane passes through the stud's first endpoint with its normal along
                // LeftToRight, so it cuts across the plates at the stud.
                res.SplitPlane = new FrameDatumPlane(_frameManager.FrameHost
                    , PlaneUtils.NewPlane(_frameManager.DatumPlane.LeftToRight, studSplittingLine.GetEndPoint(0)));
                res.Settings.Add(SettingsConstants.SplitingStudUID, studSplittingUid);
                // PlateNumber gets -99, the same value the T join gap splits store.
                res.Settings.Add(SettingsConstants.PlateNumber, -99);
                res.Settings.Add(SettingsConstants.SplitTop, true);
                res.Settings.Add(SettingsConstants.SplitBottom, true);
                // Records which end produced the split.
                res.Settings.Add(SettingsConstants.SplitIsFromLeftWallEnd, splitIsFromLeftFrameEnd);

                // The end's split data is stored serialized inside the split's settings.
                res.SetSerializedSetting(SettingsConstants.SplitFromFrameEndSettings, frameEndSplitData);
            }

            return res;
        }

        /// <summary>
        /// Sets the current host in a static, so the most recently constructed updater wins.
        /// </summary>
        private FramingUpdater(Document doc, FramingHost frameHost, ConfigurationType ct)
        {
            _doc = doc;
            _frameHost = frameHost;
            FramingSymbolUtils.CurrentFrameHost = frameHost.DirectFrameHost;
        }

        /// <summary>
        /// Constructs and calls Init, so the returned updater already has _frame and _frameManager;
        /// the plain constructors leave both null until Init or an align call.
        /// </summary>
        public static FramingUpdater GetUpdaterForFrame(FramingHost frameHost, TotalFrame frame)
        {
            var res = new FramingUpdater(frameHost, frame);
            res.Init(frame);
            return res;
        }

        /// <summary>
        /// Takes the layer, configuration type, layer-profile flag and offset info all from the
        /// frame itself.
        /// </summary>
        public FramingUpdater(FramingHost frameHost, TotalFrame frame)
          : this(frameHost.Document
                , frameHost
                , frame.LayerInfo.MainLayer
                , frame.GetConfigurationType()
                , frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile
                , frame)
        {
        }

        public FramingUpdater(Document doc, FramingHost frameHost, CompoundStructureLayerInfo layer
                                , ConfigurationType ct, bool useCurrentLayerAsProfileface = false, TotalFrame frame = null)
            : this(doc, frameHost, ct)
        {
            // When no layer is given, the core layer is used, if there is one.
            if (layer == null)
            {
                // GetCoreLayer is called with both flags false; when it returns null too,
                // MainLayer stays null.
                var coreLayer = frameHost.ParentHost.GetCoreLayer(false, false);
                if (coreLayer != null)
                {
                    layer = coreLayer;
                }
            }

            MainLayer = layer;
            // The profile is built once here and is read-only afterwards; the frame's offset info
            // is passed only when a frame is given.
            _wallsProfile = frameHost.GetFrameHostsProfileInLayer(layer, useCurrentLayerAsProfileface, frame?.GetOffsetInfo());
        }

        public FramingUpdater(Document doc, FramingHost frameHost, ConfigurationType ct, HostObjectProfileInLayer wallsProfile)
            : this(doc, frameHost, ct)
        {
            // Here the profile is given, and the main layer is read from it rather than the other
            // way round.
            _wallsProfile = wallsProfile;
            MainLayer = _wallsProfile.NeededLayer;
        }

        /// <summary>
        /// The plate updaters read this list; UpdateFrame replaces it with the protection boxes
        /// after the stud step.
        /// </summary>
        public List<OrientedXYZBox> OpeningBoxes { get => _openingBoxes; set => _openingBoxes = value; }

        /// <summary>
        /// The setter lets a caller switch documents, while _frameHost and the profile stay as
        /// built.
        /// </summary>
        public Document Doc { get => _doc; set => _doc = value; }

        /// <summary>
        /// Runs UpdateFrame with its defaults: progress bar shown, no extra split, no locked centre
        /// point.
        /// </summary>
        public bool Update(TotalFrame frame)
        {
            var res = UpdateFrame(frame);
            return res;
        }

        /// <summary>
        /// Full rebuild of one frame. Order matters: sides, then plates, then openings, then T
        /// joins and ridges, then studs, then a second pass over sides and plates, then noggings,
        /// bracing, details, marks and finally persisting. Returns true only when the user
        /// cancelled the progress bar; every other path, including a caught exception, returns
        /// false.
        /// </summary>
        public bool UpdateFrame(TotalFrame totalWallFrame, bool startProgress = true, SegmentSplitInfo splitInfo = null,
            bool isProfileCenterPointLocked = false, XYZ topProfileCenterPoint = null, bool allignWithGridWasCleared = false)
        {
            // Any progress bar already shown is hidden first, so the bar shown here belongs to
            // this run and is hidden again in the finally block only when startProgress is true.
            StartProgress(startProgress);

            // The beams cache is global and built lazily; whichever update runs first fills it,
            // and later runs reuse it.
            if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
            {
                // InitMaterialClassTypes is called with both flags true to fill the cache from
                // this document.
                GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
            }

            try
            {
                // A null frame or missing common info skips all work and returns false, after the
                // bar has been shown and is then hidden.
                if (totalWallFrame != null && totalWallFrame.CommonWallFrameInfo != null)
                {
                    // Auto-joining host openings only happens for the Wood configuration.
                    if (totalWallFrame.GetConfigurationType() == ConfigurationType.Wood)
                    {
                        // A new UIDocument wrapper on the same document is created for the
                        // auto-join call.
                        JoinedOpeningManager.AutoJoinFrameHostOpenings(_frameHost, new Autodesk.Revit.UI.UIDocument(_doc));
                    }

                    // Init replaces _frame and _frameManager, so everything below works on the
                    // frame passed in, not on whatever an earlier call left in these fields.
                    Init(totalWallFrame);

                    // This has to run before the sides are updated, because UpdateSideSegments
                    // reads the side segments it clears.
                    SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(_frameManager); // must be up at updata sides;
                    // A locked centre point comes from AlignByMainFrame; setting it after Init
                    // keeps the fresh manager from recalculating it.
                    if (isProfileCenterPointLocked)
                    {
                        // The locked point replaces whatever the fresh manager computed in Init,
                        // and the lock flag keeps it from being recomputed.
                        _frameManager.ProfileTopCenterPoint = topProfileCenterPoint;
                        _frameManager.ProfileTopCenterPointIsLocked = true;
                    }

                    var curtainWallModel = _frameManager.CurtainWallModel;
                    // This cancel check comes after Init, before the alignment and side steps.
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
                    // Alignment with a main frame runs before the sides, so the spacing is settled
                    // first; it receives this updater as context.
                    FrameAllignUtils.AllignWithMainFrame(_frameManager, this);

                    // The grid flag is cleared after AllignWithMainFrame, so that step still sees
                    // the old value.
                    if (allignWithGridWasCleared)
                    {
                        _frameManager.Frame.DefaultFrameInfo.DefaultVerticalStudsInfo.AllignWithGrid = false;
                    }

                    // Base point alignment follows the main frame alignment and the grid flag
                    // change.
                    _frameManager.AllignFramingByBasePointIfNeeded();


                    // The public overload also refreshes the top centre point and the V join
                    // parameters after the sides.
                    UpdateSideSegments(totalWallFrame);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    // Splits are prepared after the sides are updated because the T join splits
                    // read the wall connection info of the current manager.
                    PrepareSplitInfo(splitInfo);


                    // First bottom plate pass with isFinalRoundOfUpdate false; the plates are
                    // rebuilt again further down once studs and splits are known.
                    UpdateBottomPlates(out var currentBottomPlateProfileModel, out var bottomProfileUpdater, false);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    // This flag is passed as the third argument of the pad and cover updaters; it
                    // is always true here.
                    var updateTbongo = true;
                    var currentBottomPadProfileModel = _frame.GetCurrentBottomPadProfileModel();
                    // The pad updater gets true as the last factory argument, where
                    // UpdateBottomPlates passes false; both get the same split lists and the
                    // SetFlangeForTop callback.
                    var bottomPadProfileUpdater = BottomProfileUpdaterFactory.Create(_frame, _frameManager, _frameManager.FramingSymbols, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, true);
                    // The needed pad model comes from GetNeededBottomProfileModel with the pad's
                    // side width.
                    bottomPadProfileUpdater.UpdateBottomSegments(currentBottomPadProfileModel, _frameManager.GetNeededBottomProfileModel(true, bottomPadProfileUpdater.GetBottomPadSideWidth()),
                        updateTbongo, true, false, false, false);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;


                    // Top plates run after the bottom plates and pads, and their updater is kept
                    // for the final pass further down.
                    UpdateTopPlates(out var currentTopPlateProfileModel, out var topProfileUpdater);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    var currentCoverPlateProfileModel = _frame.GetCurrentTopCoverProfileModel();
                    // The cover plate updater, like the pad updater, passes true as its last
                    // factory argument.
                    var coverPlateProfileUpdater = TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, true);
                    coverPlateProfileUpdater.Update(currentCoverPlateProfileModel, _frameManager.GetNeededTopProfileModel(true, coverPlateProfileUpdater.GetTopCoverSideWidth()),
                        updateTbongo, false, false, false, true);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;


                    Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingFrameOpenings"));
                    // Openings are updated with this updater as context, after the first plate
                    // pass.
                    OpeningUpdater.UpdateOpenings(this);

                    var framesymbols = _frameManager.FramingSymbols;

                    // The needed bottom model is recomputed after the openings update, since Init
                    // computed it before openings could change the profile.
                    _frameManager.NeededBottomProfileModel =
                        new BottomProfileModelCalculator(_frameManager.DatumPlane, null,
                                                          _frame, _frameManager.FrameHost, _frameManager.FrameHostProfile.GetCurrentLayerWidth(), _frameManager.ProfileCurvesWithJoinedSlopedFaceInfo).GetBottomProfileModel(
                            _frameManager.FrameHostProfileCurveModel,
                            _frameManager.TmpFrame.Center,
                            framesymbols.BottomPlateSymbol,
                            framesymbols.VerticalStudSymbol, 0);


                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingTJoins"));
                    // This call sets protection bounds as a side effect, so it must run before the
                    // boxes derived from it below.
                    var realOpeningBoxes = FrameBoxes.GetRealOpeningBoxesAndSetProtectionBounds(_frameManager);
                    // The real-height boxes are derived from the real opening boxes just computed.
                    var openingBoxesRealHeight = FrameBoxes.GetOpeningBoxes(_frameManager, realOpeningBoxes);
                    // T joins use the boxes at real opening height.
                    UpdateT(openingBoxesRealHeight);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    // Ridge studs are created here once, and again after the final plate pass when
                    // the frame has ridges, because the plates may have moved.
                    var ridgeStudCreator = new RidgeStudUpdater(_frameManager, openingBoxesRealHeight);
                    // Automatic ridge studs are created from the host profile.
                    ridgeStudCreator.AutoCreateRidgeStuds(_frameManager.FrameHostProfile.Profile);

                    // Ridge studs at the stored top and bottom profile nodes follow the automatic
                    // ones.
                    UpateProfileNodes(_frame);



                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingFrameVertical"));
                    // DGR1 depends on the side segments updated above and must be set before the
                    // studs are laid out.
                    _frame.RecalculateDGR1(_doc, _frame.SideSegments, _wallsProfile, _frame);

                    // New boxes come from the current manager, after openings, T joins and ridges
                    // have changed the frame.
                    FrameBoxes = FrameBoxes.GetBoxes(_frameManager);
                    // The factory picks the stud updater for this manager and these boxes.
                    var studsUpdater = StudUpdaterFactory.Create(_frameManager, FrameBoxes);
                    studsUpdater.UpdateStuds();

                    // The steel tool regenerates the document and runs the stud update a second
                    // time, because the first pass may depend on geometry that only exists after
                    // regeneration.
                    if (GLOBAL_STATE.IsSteelTool())
                    {
                        DocumentRefreshUtils.RegenerateDocument(_doc);
                        studsUpdater.UpdateStuds();
                    }

                    // These boxes replace the ones from earlier calls and are read later by
                    // additional elements and support studs.
                    _openingBoxesFromElements = FrameBoxes.OpeningBoxesFromElements;
                    _openingBoxes = FrameBoxes.ProtectionBoxes;

                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingFrameSides"));
                    // Side joins are found again and the side beams rebuilt now that the studs
                    // exist.
                    ReUpdateSides(_frame, _frameManager);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingFrameBottom"));

                    // Splits are recomputed after the studs change, because stud based splits
                    // rebuild their planes from the current stud positions. Both plate updaters
                    // receive the new list before their final pass.
                    _neededTopBottomPlateSplits = RecalculateNeedTopBottomPlateSplits();
                    bottomProfileUpdater._neededTopBottomPlateSplits = _neededTopBottomPlateSplits;
                    topProfileUpdater._neededTopBottomPlateSplits = _neededTopBottomPlateSplits;



                    // Final bottom pass: the last argument is true here, where the first pass gave
                    // false.
                    bottomProfileUpdater.UpdateBottomSegments(currentBottomPlateProfileModel, _frameManager.NeededBottomProfileModel, true, false, false, true, true);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    // The pad's final pass keeps updateTbongo and ends with true.
                    bottomPadProfileUpdater.UpdateBottomSegments(currentBottomPadProfileModel, _frameManager.GetNeededBottomProfileModel(true, bottomPadProfileUpdater.GetBottomPadSideWidth()),
                        updateTbongo, false, false, false, true);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingFrameTop"));

                    // The final top pass uses the same argument pattern as the first one.
                    topProfileUpdater.Update(currentTopPlateProfileModel, _frameManager.NeededTopProfileModel, true, true, false, true, true);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    coverPlateProfileUpdater.Update(currentCoverPlateProfileModel, _frameManager.GetNeededTopProfileModel(true, coverPlateProfileUpdater.GetTopCoverSideWidth()),
                        updateTbongo, true, false, false, true);
                    // Ridge studs and profile nodes follow the final plate pass so they use the
                    // final top plate geometry.
                    if (_frame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
                    {
                        ridgeStudCreator.AutoCreateRidgeStuds(_frameManager.FrameHostProfile.Profile);
                        UpateProfileNodes(_frame);
                    }

                    try
                    {
                        if (_frame.TJoinsManger != null)
                        {
                            // A second T join update only runs when at least one join is of type
                            // T2YP0X1ZB.
                            if (_frame.TJoinsManger.TJoins.Any(x => x.JoinType == TJoinType.T2YP0X1ZB))
                            {
                                // This second pass uses the boxes at real opening height computed
                                // before the stud step.
                                UpdateTJoins(_frame, _frameManager.FramingSymbols.VerticalStudSymbol.B, openingBoxesRealHeight);
                            }
                        }
                    }
                    catch { }

                    List<OrientedXYZBox> boxesOfOpeningsWithNoHeightWidthWithElements;
                    // The out list collects boxes of openings that have elements but no height or
                    // width.
                    var openingBoxesNoHeightWidth = FrameBoxes.GetOpeningBoxesNoHeightWidth(_frameManager, out boxesOfOpeningsWithNoHeightWidthWithElements);

                    try
                    {
                        // A frame without an additional elements manager skips this step.
                        if (_frame.AdditionalElementsManager != null)
                        {
                            Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingAdditionalElements"));
                            // The boxes passed are the ones without height or width, plus the
                            // element boxes kept from the stud step.
                            UpdateAdditionalElements(_frame, _frameManager
                                , openingBoxesNoHeightWidth
                                , _openingBoxesFromElements);
                        }
                    }
                    catch { }

                    // The openings are updated again so the cripples can be aligned with the
                    // nearest left stud, which only exists now.
                    if (_frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud)
                    {
                        Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingFrameOpenings"));
                        OpeningUpdater.UpdateOpenings(this);
                    }

                    bool anyCripple;
                    // Real-height boxes are rebuilt from the element boxes; anyCripple decides
                    // between a full side update and a parameter refresh further down.
                    var openingBoxesRealHeight2 = FrameBoxes.GetOpeningBoxesRealHeight(_frameManager, boxesOfOpeningsWithNoHeightWidthWithElements, out anyCripple);

                    // The settings decide whether vertical noggings go before or after the
                    // horizontal ones. Exactly one of the two calls below runs.
                    var nogOrder = NoggingsUpdater.ShouldVerticalNoggingsBePlacedPriorToHorizontal(_frame.VerticalNoggingManagers);
                    if (nogOrder)
                    {
                        // Vertical noggings go first when the settings ask for that.
                        UpdateVerticalNoggings(realOpeningBoxes);
                        if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
                    }
                    // Header and sill extension always runs right before the horizontal noggings,
                    // whichever nogging order is set.
                    ExtendSillHeaderIfNeeded(totalWallFrame);

                    // The list starts empty and is handed to each later nogging step.
                    var viirtualSlopedFloorStudsFromWalls = new List<OrientedBoundingBoxFromElements>();
                    // Returns straight away when the user cancelled during the horizontal
                    // noggings.
                    if (UpdateHorizontalNoggings(realOpeningBoxes, openingBoxesRealHeight2, viirtualSlopedFloorStudsFromWalls)) return true;

                    if (!nogOrder)
                    {
                        UpdateVerticalNoggings(realOpeningBoxes);
                        if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
                    }

                    try
                    {
                        // Cut opening noggings run after both nogging kinds; their errors are also
                        // swallowed inside.
                        UpdateCutOpeningNoggings(realOpeningBoxes, openingBoxesRealHeight2, viirtualSlopedFloorStudsFromWalls);
                    }
                    catch { }

                    // Curtain walls get their support studs updated again here, on the boxes
                    // without height or width.
                    if (CurtainWallAnalyzer.IsCurtainWall(_frameHost))
                    {
                        var updater = new AdditionalVerticalSupportStudGroupUpdater(this);
                        updater.UpdateSupportStuds(openingBoxesNoHeightWidth, _openingBoxesFromElements);
                    }

                    try
                    {
                        // With cripples present the sides are fully updated again, which also
                        // refreshes the V join parameters; otherwise only those parameters are
                        // refreshed.
                        if (anyCripple)
                        {
                            ReUpdateSides(_frame, _frameManager);
                            if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
                        }
                        else
                        {
                            UpdateVJoinParameters(_frame);
                        }
                    }
                    catch { }

                    try
                    {
                        if (_frame.BracingManager != null)
                        {
                            Ac.ProgressBar.Progress.SetComment(Ac.Mui.Localization.GetString("messageUpdatingBracing"));
                            // Bracing uses the boxes without height or width.
                            new BraceUpdater(_frameManager).UpdateBracing(_frame, openingBoxesNoHeightWidth);
                        }
                    }
                    catch { }

                    // Unlike the bracing step above, this call has no try/catch, so an exception
                    // here goes to the outer catch and skips every step that follows.
                    if (_frame.BracingGroupManager != null)
                    {
                        // Brace groups are built with the vertical stud symbol.
                        var bracingGroupUpdater = new BraceGroupUpdater(_frame, _frameHost, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol);
                        bracingGroupUpdater.UpdateBraceGroups();
                    }

                    // Vertical free noggings come after bracing.
                    UpdateVerticalFreeNoggings(realOpeningBoxes, viirtualSlopedFloorStudsFromWalls);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    if (_frameManager.CurtainWallModel.IsAtLeastOneVerticalNotStud)
                    {
                        // When a vertical is not a stud, the first nogging manager is updated
                        // again with empty box lists; a frame without managers passes null, and
                        // UpdateNoggings catches the resulting exception.
                        UpdateNoggings(_frame.NoggingManagers.Managers.FirstOrDefault(),
                         _frame, _frameManager, new List<OrientedXYZBox>(), new List<OrientedXYZBox>(),
                         false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol
                         , viirtualSlopedFloorStudsFromWalls);
                    }

                    var openingUpdaterSupportNoggingsOnTop = new OpeningUpdaterSupportNoggingsOnTop(_frameManager.Frame, _frameManager.FrameHost, _frameManager);
                    // Top cripples under support noggings are updated after every nogging step.
                    openingUpdaterSupportNoggingsOnTop.UpdateTopCripplesIfHasSupportNoggingsAbove(_frameManager.Frame.FrameOpenings);

                    var elementNumbering = new VerticalElementNumbering();
                    // Vertical elements are sorted for numbering once all of them exist.
                    elementNumbering.SortVerticalElements(_frame, _doc);
                    BeamCreator.FixSlopedFloorHorizontalsSectionRotationParameter(_frame, _doc);

                    var triangleMngr = new TopBottomTriangleManager(_frameManager);
                    // Triangle frames get their plate positions corrected before slope angles are
                    // written.
                    triangleMngr.FixTopBottomPlatesPositionsForTriangle();
                    SlopeAngleCalculator.SetSlopeWithGround(_frameManager, _doc);

                    // Panel extensions and T join splits run once the plates are in their final
                    // places.
                    MakePanelExtensions();
                    var buildInPlaceParametersNulifier = new NulifyBuildInPlaceParameters(_frame, _doc);
                    // Build-in-place parameters are set to false before the regeneration below.
                    buildInPlaceParametersNulifier.SetBuildInPlaceToFalse();
                    // Regenerates the document so formulas and coping read the parameters that
                    // were just written.
                    DocumentRefreshUtils.RegenerateDocument(_doc);

                    // Formulas are filled in after the regeneration, from the parameters just
                    // written.
                    BeamAutoParameterFiller.AutoCalculateFormulas(_frame, _doc);
                    // Commits the running transaction before coping, so the cutter works on
                    // committed geometry.
                    GlobalTransaction.CommitTransactionWallPlus();

                    // Coping cuts are applied to the frame on its host.
                    new FrameCutter(_frame, _frameHost).UpdateCoping();
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    // Bracing runs a second time after coping, since coping may have changed the
                    // beams it depends on.
                    try
                    {
                        if (_frame.BracingManager != null)
                        {
                            // The catch keeps a failure here from stopping the mitre and the steps
                            // after it.
                            new BraceUpdater(_frameManager).UpdateBracing(_frame, openingBoxesNoHeightWidth);
                        }
                    }
                    catch { }

                    Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingTopBottomMitter"));
                    // Top and bottom plate ends are mitred after coping and the second bracing
                    // pass.
                    MitterUtils.MitterTopBottomBeams(_frame, _doc);
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    // Existing details are removed first, so updating them adds them anew.
                    if (_frame.FrameDetailsId.UpdateDetailsWithFrameUpdate)
                    {
                        DeleteAllDetails(_frame, _doc, false, false);
                        // UpdateDetails(false) runs the groups by their stored settings; its
                        // cancel result is not used here.
                        bool result =  UpdateDetails(false);
                    }

                    _frameManager.SetCurrentlayerWidthToVerticalBeams();
                    var placementDirection = new SetElementPlacementDirection(_frame, _frameManager.FrameHost.Document);
                    // Placement direction is written once the geometry is final.
                    placementDirection.SetPlacementDirection();

                    Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingMark"));

                    // Marks are set last before persisting, so every element is present.
                    GetFrameMarker().SetFramingMark(_frame);

                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                    // The manager is told the layer frame finished before the data is persisted.
                    _frameManager.OnLayerFrameFinishedOrUpdated();

                    // Persisting comes last, so a cancel or an exception in an earlier step leaves
                    // the stored frame data unchanged.
                    PersistChanges();

                    // A cancel pressed after persisting still returns true, though the data is
                    // already stored.
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
                }
            }
            catch
            {
            }
            finally
            {
                // Only a run that opened the bar hides it; a caller passing startProgress false
                // keeps its own bar.
                try
                {
                    if (startProgress)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }
                }
                catch { }
            }

            // Reached on success, on a null frame, and after any caught exception.
            return false;
        }

        /// <summary>
        /// The marker is built from the current _frame and host, so Init must have run first.
        /// </summary>
        public FrameMarker GetFrameMarker()
        {
            return FrameMarker.GetFrameMarker(_frame, _frameHost);
        }
        /// <summary>
        /// Static helper for callers that hold only an updater.
        /// </summary>
        public static FrameMarker GetFrameMarker(FramingUpdater updater)
        {
            return updater.GetFrameMarker();
        }

        /// <summary>
        /// The steel tool runs the T join update twice, and the second pass sees what the first one
        /// created.
        /// </summary>
        public void UpdateT(List<OrientedXYZBox> openingBoxes)
        {
            UpdateTJoins(_frame, _frameManager.FramingSymbols.VerticalStudSymbol.B, openingBoxes);

            if (GLOBAL_STATE.IsSteelTool())
            {
                UpdateTJoins(_frame, _frameManager.FramingSymbols.VerticalStudSymbol.B, openingBoxes);
            }
        }

        /// <summary>
        /// The frame is stored on the host under the manager's main layer.
        /// </summary>
        public void PersistChanges()
        {
            Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageSavingFrame"));
            _frame.PersistOn(_frameHost, _frameManager.Frame.LayerInfo.MainLayer);
        }

        /// <summary>
        /// Updates the horizontal nogging managers and then deletes any horizontal nogging that
        /// intersects a plate. Returns true only on cancel. An error in one manager does not stop
        /// the next.
        /// </summary>
        public bool UpdateHorizontalNoggings(
             List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            // These protection boxes keep noggings off the plates; they go into the nogging call
            // in the slot for element boxes.
            var protectionBoxesCantOverlapPlates = LimiitingFrameBoxesUtils.GetProtectionBoxesCantOverlapPlates(_frame, _frameHost);

            // The manager count is synced before iterating, so the loop sees the current set.
            NoggingsManagerUtils.SyncCount(_frameManager.FrameHost.Document, _frame);

            // NoggingsManagerUtils.SyncCount runs first; each manager is then updated in turn, and
            // a null entry is skipped.
            foreach (var i in _frame.GetNoggingManagers(true, false, false, false))
            {
                try
                {
                    if (i != null)
                    {
                        Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingNoggings"));
                        UpdateNoggings(i, _frame, _frameManager, realOpeningBoxes, openingBoxesRealHeight
                                       , false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, protectionBoxesCantOverlapPlates);
                        // A cancel returns true before the plate cleanup below.
                        if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
                    }
                }
                catch { }

            }

            try
            {
                var deleteNogIfLessFromPlatesFeature = new DeleteNoggingIfLessThenMinimalDistanceFromPlates(_frame, _frameManager.FrameHost);
                // Noggings that intersect a plate are collected by id and deleted in one call.
                var allHorNoggings = _frame.GetHorizontalNoggingBeams(_doc).Where(nogging => deleteNogIfLessFromPlatesFeature.IsNoggingIntersectingPlate(nogging)).Select(x => x.Id).ToList();
                DocumentUtils.DeleteElements(allHorNoggings, _doc);
            }
            catch { }

            return false;
        }

        /// <summary>
        /// The top centre point is refreshed after the sides change, because it depends on them.
        /// </summary>
        public void UpdateSideSegments(TotalFrame totalWallFrame, bool isFinalUpdateRound = true, bool isShortUpdate = false)
        {
            Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingFrameSides"));
            // This works on the shared fields, not on totalWallFrame, so Init must have set _frame
            // to that frame.
            UpdateSideSegments(_frame, _frameManager, isFinalUpdateRound, isShortUpdate);
            _frameManager.ProfileTopCenterPoint = _frameManager.GetProfileTopCenterPoint();
            // V join parameters are written for totalWallFrame after the centre point refresh.
            UpdateVJoinParameters(totalWallFrame);
        }

        public void UpdateVerticalFreeNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            try
            {
                if (_frame.VerticalFreeNoggingManager != null)
                {
                    Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingNoggings"));
                    // realOpeningBoxes is passed for both box lists.
                    UpdateNoggings(_frame.VerticalFreeNoggingManager, _frame, _frameManager, realOpeningBoxes, realOpeningBoxes,
                        false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, openingBoxesFromElements);
                }
            }
            catch { }
        }

        private void UpdateCutOpeningNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight
           , List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            try
            {
                foreach (var i in _frame.CutOpeningNoggingManagers.Managers)
                {
                    // A cancel stops the loop before the next manager.
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return;
                    UpdateCutOpeningsNoggings(i, realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements);
                }
            }
            catch { }
        }

        private void UpdateCutOpeningsNoggings(NoggingsManager nm, List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight,
            List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            try
            {
                Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingCutOpenings"));
                // Each cut opening manager gets both box lists and the element boxes.
                UpdateNoggings(nm, _frame, _frameManager, realOpeningBoxes, openingBoxesRealHeight,
                false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, openingBoxesFromElements);
                // This check has no effect, since the cancel is not passed on.
                if (Progress.IsShown && Progress.WasTerminatedByUser) { }
            }
            catch { }
        }

        private void UpdateVerticalNoggings(List<OrientedXYZBox> realOpeningBoxes)
        {
            try
            {
                // Vertical nogging managers are updated one by one.
                foreach (var i in _frame.VerticalNoggingManagers.Managers)
                {
                    if (Progress.IsShown && Progress.WasTerminatedByUser) return;
                    UpdateVerticalNoggings(i, realOpeningBoxes);
                }
            }
            catch { }
        }

        private void UpdateVerticalNoggings(NoggingsManager nm, List<OrientedXYZBox> realOpeningBoxes)
        {
            try
            {
                Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingNoggings"));
                // The boxes that secondary vertical studs may not enter are computed again for
                // each manager.
                var protectionBoxesCantSecondartyVerticalStud = LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondartyVerticalStud(_frame, _frameManager.FrameHost);
                UpdateNoggings(nm, _frame, _frameManager, realOpeningBoxes, realOpeningBoxes,
                false, _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, protectionBoxesCantSecondartyVerticalStud);
            }
            catch { }
        }

        /// <summary>
        /// Updates only the bottom plates, then copes, miters, marks and persists. Returns true
        /// only on cancel.
        /// </summary>
        public bool ShortBottomPlatesUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                // StartProgress sits inside the try here, so its errors are swallowed too.
                StartProgress(startProgress);
                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                }

                // Init gives a fresh manager, so nothing from an earlier run on this updater
                // carries over.
                Init(totalWallFrame);

                // Splits are prepared without an extra split.
                PrepareSplitInfo(null);
                // UpdateBottomPlates runs its final round here, since no stud pass follows.
                UpdateBottomPlates(out var currentBottomPlateProfileModel, out var bottomProfileUpdater);
                if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                // Regeneration is needed before coping so the beams just changed are seen.
                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }
                // Mitring follows coping.
                MitterUtils.MitterTopBottomBeams(_frame, _doc);
                // Only bottom plate beams get marks, with the bottom type.
                GetFrameMarker().SetFramingMark(totalWallFrame.GetAllBottomPlateBeams(_doc, true), StudType.BottomStud);

                Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageSavingFrame"));
                // The frame is persisted with the same call PersistChanges makes.
                _frame.PersistOn(_frameHost, _frameManager.Frame.LayerInfo.MainLayer);
                if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
            }
            catch
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }
                }
                catch { }
            }

            // False on success and on any caught exception.
            return false;
        }

        /// <summary>
        /// Same flow as the bottom plate update, applied to the pads; this flow has no mitre step.
        /// </summary>
        public bool ShortBottomPadUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                StartProgress(startProgress);
                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                }

                Init(totalWallFrame);

                var updateTbongo = true;
                PrepareSplitInfo(null);
                var bottomPadProfileUpdater =
                BottomProfileUpdaterFactory.Create(_frame, _frameManager, _frameManager.FramingSymbols, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, true);
                var currentBottomPadProfileModel = _frame.GetCurrentBottomPadProfileModel();
                bottomPadProfileUpdater.UpdateBottomSegments(currentBottomPadProfileModel, _frameManager.GetNeededBottomProfileModel(true, bottomPadProfileUpdater.GetBottomPadSideWidth()),
                    updateTbongo, false, false, false, true);
                if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }
                // Beams from GetAllBottomPlateBeams are marked with the pad type.
                GetFrameMarker().SetFramingMark(totalWallFrame.GetAllBottomPlateBeams(_doc, true), StudType.BottomPad);

                Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageSavingFrame"));
                _frame.PersistOn(_frameHost, _frameManager.Frame.LayerInfo.MainLayer);
                if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
            }
            catch
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// Top plate counterpart of ShortBottomPlatesUpdate.
        /// </summary>
        public bool ShortTopPlatesUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                StartProgress(startProgress);
                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                }

                Init(totalWallFrame);

                PrepareSplitInfo(null);
                // UpdateTopPlates runs with the same flags as in the full update.
                UpdateTopPlates(out var currentTopPlateProfileModel, out var topProfileUpdater);
                if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }
                MitterUtils.MitterTopBottomBeams(_frame, _doc);
                // Top plate beams are marked with the top type.
                GetFrameMarker().SetFramingMark(totalWallFrame.GetAllTopPlateBeams(_doc, true), StudType.TopStud);

                Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageSavingFrame"));
                _frame.PersistOn(_frameHost, _frameManager.Frame.LayerInfo.MainLayer);
                if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
            }
            catch
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }
                }
                catch { }
            }

            return false;
        }

        /// <summary>
        /// Cover plates, with the same factory and update call as the full update's final cover
        /// pass.
        /// </summary>
        public bool ShortTopCoverPlatesUpdate(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                StartProgress(startProgress);
                if (GLOBAL_SETTINGS.GlobalBeamsCache == null)
                {
                    GLOBAL_SETTINGS.GlobalBeamsCache = DefaultSettingsUtilities.InitMaterialClassTypes(_doc, true, true);
                }

                Init(totalWallFrame);

                var updateTbongo = true;
                PrepareSplitInfo(null);
                var currentCoverPlateProfileModel = _frame.GetCurrentTopCoverProfileModel();
                var coverPlateProfileUpdater = TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, true);
                coverPlateProfileUpdater.Update(currentCoverPlateProfileModel, _frameManager.GetNeededTopProfileModel(true, coverPlateProfileUpdater.GetTopCoverSideWidth()),
                    updateTbongo, true, false, false, true);
                if (Progress.IsShown && Progress.WasTerminatedByUser) return true;

                if (totalWallFrame.CommonWallFrameInfo.ToolsSettings.UseCopingOrCutting)
                {
                    DocumentRefreshUtils.RegenerateDocument(_doc);
                    totalWallFrame.CopeBeamsBetweenTopAndBottom(_doc);
                }
                MitterUtils.MitterTopBottomBeams(_frame, _doc);
                // Beams from the top plate getter are marked with the top type.
                GetFrameMarker().SetFramingMark(totalWallFrame.GetAllTopPlateBeams(_doc, true), StudType.TopStud);

                Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageSavingFrame"));
                _frame.PersistOn(_frameHost, _frameManager.Frame.LayerInfo.MainLayer);
                if (Progress.IsShown && Progress.WasTerminatedByUser) return true;
            }
            catch
            {
            }
            finally
            {
                try
                {
                    if (startProgress)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }
                }
                catch { }
            }

            return false;
        }

        private void UpdateTopPlates(out TopProfileModel currentTopPlateProfileModel, out TopProfileUpdater topProfileUpdater)
        {
            Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingFrameTop"));
            // The current model is read from the frame, and the needed one from the manager.
            currentTopPlateProfileModel = _frame.GetCurrentTopPlatesProfileModel();

            // Plate updaters get false as the last factory argument, unlike pads and covers.
            topProfileUpdater = TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);
            // The trailing arguments match the final top pass in UpdateFrame.
            topProfileUpdater.Update(currentTopPlateProfileModel, _frameManager.NeededTopProfileModel, true, false, false, true, true);
        }

        private void UpdateBottomPlates(out BottomProfileModel currentBottomPlateProfileModel, out BottomProfileUpdater bottomProfileUpdater, bool isFinalRoundOfUpdate = true)
        {
            Ac.ProgressBar.Progress.SetComment(Localization.GetString("messageUpdatingFrameBottom"));


            currentBottomPlateProfileModel = _frame.GetCurrentBottomPlatesBottomProfileModel();
            bottomProfileUpdater = BottomProfileUpdaterFactory.Create(_frame, _frameManager, _frameManager.FramingSymbols, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);
            // This flag goes in as the third argument and is always true.
            bool curtainWallOffsetsWere2 = true;
            bottomProfileUpdater.UpdateBottomSegments(currentBottomPlateProfileModel, _frameManager.NeededBottomProfileModel, curtainWallOffsetsWere2, true, false, true, isFinalRoundOfUpdate);
        }

        /// <summary>
        /// The extra split is added only when neither end of the wall is a V join and no split with
        /// the same joining wall uid is already listed. A split without that key throws and is
        /// skipped.
        /// </summary>
        public void PrepareSplitInfo(SegmentSplitInfo splitInfo)
        {
            // T join splits read the manager's wall connection info, so Init must run first.
            _neededTJoinSplits = RecalculateNeedSplits(_frameManager.WallConnectionInfo);
            // Plate splits also drop stored stud splits whose stud is gone.
            _neededTopBottomPlateSplits = RecalculateNeedTopBottomPlateSplits();
            try
            {
                if (splitInfo != null && !_frameManager.WallConnectionInfo.CoreStartInfo._wallJoinType.IsVJoin()
                    && !_frameManager.WallConnectionInfo.CoreEndInfo._wallJoinType.IsVJoin()
                    && !_neededTJoinSplits.Any(x => x.Settings != null && x.Settings[SettingsConstants.TJoinnerUID].ToString() == splitInfo.Settings[SettingsConstants.TJoinnerUID].ToString()))
                {
                    // The extra split is added to the T join splits, not to the plate splits.
                    _neededTJoinSplits.Add(splitInfo);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Must run before any update step: it fixes the frame and makes a fresh manager, so no
        /// earlier frame carries into this one.
        /// </summary>
        public void Init(TotalFrame totalWallFrame)
        {
            _frame = totalWallFrame;
            // Defaults are applied again from the frame's own default info before the manager
            // reads them.
            _frame.SetDefault(_frame.GetDefaultFrameInfo());

            // The manager gets MainLayer from construction, not the frame's layer.
            _frameManager = new WallFramingManager(_frameHost, MainLayer, _frame.DefaultFrameInfo, _frame);
            var framesymbols = _frameManager.FramingSymbols;

            // The needed bottom model uses null in the second slot and 0 for the last argument;
            // UpdateFrame computes it again after the openings.
            _frameManager.NeededBottomProfileModel =
                new BottomProfileModelCalculator(_frameManager.DatumPlane, null,
                                                  _frame, _frameManager.FrameHost, _frameManager.FrameHostProfile.GetCurrentLayerWidth(), _frameManager.ProfileCurvesWithJoinedSlopedFaceInfo).GetBottomProfileModel(
                    _frameManager.FrameHostProfileCurveModel,
                    _frameManager.TmpFrame.Center,
                    framesymbols.BottomPlateSymbol,
                    framesymbols.VerticalStudSymbol, 0);
        }

        /// <summary>
        /// Without getForReal the result is always an empty list. Otherwise the boxes are computed
        /// once, when the cached list is empty.
        /// </summary>
        public List<OrientedBoundingBoxFromElements> GetOpeningBoxesFromElements(bool getForReal = false)
        {
            if (!getForReal)
            {
                return new List<OrientedBoundingBoxFromElements>();
            }

            // A null cached list is returned as null, without computing.
            if (_openingBoxesFromElements != null && !_openingBoxesFromElements.Any())
                _openingBoxesFromElements = FrameBoxes.GetOpeningBoxesFromElements(_frameManager);

            return _openingBoxesFromElements;
        }

        public static void DeleteAllDetails(TotalFrame totalWallFrame, Document doc, bool deleteOnlyDetailsAddedWithSeparateAddCommand, bool deleteOnlyDetailsAddedStandartWay)
        {
            try
            {
                try
                {
                    // All four deletes share one try, so the first failure skips the managers
                    // after it.
                    FrameDeleter.Delete(totalWallFrame.DetailsOnHorizontalManager, doc, deleteOnlyDetailsAddedWithSeparateAddCommand, deleteOnlyDetailsAddedStandartWay);
                    FrameDeleter.Delete(totalWallFrame.VerticalHoleManager, doc, deleteOnlyDetailsAddedWithSeparateAddCommand, deleteOnlyDetailsAddedStandartWay);
                    FrameDeleter.Delete(totalWallFrame.DetailsOnStudsJoistsManager, doc, deleteOnlyDetailsAddedWithSeparateAddCommand, deleteOnlyDetailsAddedStandartWay);
                    // Additional details are deleted without the two filters.
                    FrameDeleter.Delete(totalWallFrame.AdditionalDetailsManager, doc);
                }
                catch { }
            }
            catch { }
        }

        /// <summary>
        /// The start and end data are recalculated when headers or sills were extended, or when the
        /// frame has openings or ridges.
        /// </summary>
        private void ExtendSillHeaderIfNeeded(TotalFrame totalWallFrame)
        {
            // The extender works on the frame's openings in the host profile plane, with this
            // updater as context.
            var topExtenderOpenings = new ExtendOpeningUtils(_frame, _frameManager.FrameHostProfile.ProfilePlane, _frame.FrameOpenings, _frameManager.FrameHost, this);
            // Its result tells whether the openings need an update.
            var needToUpdateOpenings = topExtenderOpenings.ExtendHeaderSillIfNeeded(true);
            var frameIntersector = new FrameIntersector(_frame, _frameManager.FrameHost.Document);
            if (needToUpdateOpenings || _frame.HasFrameOpenings() || totalWallFrame.GetDefaultFrameInfo().RidgeSettings.IsAnyRidges())
            {
                // The flag is passed on so the recalculation knows whether openings changed.
                frameIntersector.RecalculateStartEndData(needToUpdateOpenings);
            }
        }

        private void MakePanelExtensions()
        {
            try
            {
                // T join panels are extended and split first; a failure there still lets the top
                // and bottom extension run.
                var framPanelSplitter = new TJoinPanelSplitter(_frame, _frameManager.WallConnectionInfo, _frameManager.FrameHostProfile);
                framPanelSplitter.ExtendToAndSplit();
            }
            catch { }
            try
            {
                var topBottomExtender = new TopBottomExtender(_frame, _frameManager.WallConnectionInfo, _frameManager.FrameHostProfile);
                topBottomExtender.Extend();
            }
            catch { }
        }

        /// <summary>
        /// Walks backwards so RemoveAt keeps the indexes valid. Stud based splits whose stud was
        /// deleted are dropped for good. The others get their plane rebuilt at the current stud or
        /// stored point. Frame end splits are rebuilt each call and never stored.
        /// </summary>
        private List<SegmentSplitInfo> RecalculateNeedTopBottomPlateSplits()
        {
            try
            {
                for (int i = _frame.SplitsOfFrame.Splits.Count - 1; i >= 0; i--)
                {
                    var split = _frame.SplitsOfFrame.Splits[i];
                    // Stud splits are recognized by their SplitingStudUID key.
                    if (split.Settings != null && split.Settings.ContainsKey(SettingsConstants.SplitingStudUID))
                    {
                        var elemFromUid = _doc.GetElement(split.Settings[SettingsConstants.SplitingStudUID].ToString());
                        if (elemFromUid == null)
                        {
                            // Removing the entry from SplitsOfFrame changes the frame's own split
                            // list, which a later PersistOn writes.
                            _frame.SplitsOfFrame.Splits.RemoveAt(i);
                        }
                        else
                        {
                            // The plane normal is the start to end direction and the plane passes
                            // through the stud's first endpoint, so a moved stud moves its split.
                            split.SplitPlane = new FrameDatumPlane(
                                _frameHost
                                , PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), elemFromUid.GetLocationCurveCurve().GetEndPoint(0)));
                        }
                    }
                    else if (split.Settings?.ContainsKey(SettingsConstants.SplitReasonIsAutoPlateSplitWithFreeDistance) == true
                        && split.Settings.ContainsKey(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint))
                    {
                        try
                        {
                            // Free-distance splits keep a serialized point, and their plane is
                            // rebuilt there; a point that cannot be read leaves the old plane.
                            XYZ splittingPoint = split.GetSerializedSetting<MideLia.Revit.Extentions.Serialization.XYZ>(SettingsConstants.AutoPlateSplitWithFreeDistanceSplitPoint).GetXYZ();
                            split.SplitPlane = new FrameDatumPlane(
                                _frameHost
                                , PlaneUtils.NewPlane(_frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), splittingPoint));
                        }
                        catch { }
                    }
                }

                // ToList copies the list, so the frame end splits added next are never stored on
                // the frame.
                var res = _frame.SplitsOfFrame.Splits.ToList();
                res.AddRange(ApplyFrameEndsSplitSettings());
                return res;
            }
            catch { }

            // Any failure gives an empty list.
            return new List<SegmentSplitInfo>();
        }

        public static void StartProgress(bool startProgress, string title = "", bool showCancelButton = true)
        {
            try
            {
                if (startProgress)
                {
                    // A bar already shown is hidden first, so the new title replaces it.
                    if (Ac.ProgressBar.Progress.IsShown)
                    {
                        Ac.ProgressBar.Progress.Hide(true);
                    }

                    if (string.IsNullOrWhiteSpace(title))
                    {
                        // A blank title gets the default frame update text.
                        title = Ac.Mui.Localization.GetString("messageUpdatingFrame");
                    }
                    Ac.ProgressBar.Progress.Show(title, true);
                    if (showCancelButton)
                    {
                        Ac.ProgressBar.Progress.ShowCancelButton();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Builds the T join plate splits for a wall. In configurations that need splits, there is
        /// one at the layer gap of each joining wall, except for the arrow-with-no-join type. In
        /// the others, there is one at the joining wall's profile plane when its top can extend.
        /// Splits on coinciding planes are added once.
        /// </summary>
        public List<SegmentSplitInfo> RecalculateNeedSplits(CoreConnectionInfo coreInfo)
        {
            List<SegmentSplitInfo> res = new List<SegmentSplitInfo>();
            try
            {
                // Only wall hosts get T join splits; other hosts get an empty list.
                if (_frameHost.ParentHost is Wall)
                {
                    List<WallAndInteger> tJoinsOnWallStartInfo
                        = WallConnectionUtilities.GetTTypeConnectionsFromWall(_doc, _frameHost.DirectFrameHost as Wall);

                    foreach (var wai in tJoinsOnWallStartInfo)
                    {
                        try
                        {
                            // Each joining wall's profile is read in the same needed layer as this
                            // frame.
                            HostObjectProfileInLayer intersectingWallProfile = wai.Wall.GetFrameHostsProfileInLayer(_wallsProfile.NeededLayer, null);
                            CompoundStructureLayerInfo intersectingLayer = intersectingWallProfile.GetCurrentLayer();

                            if (!LayerJoinUtilities.IsTJoinAllowedWithoutSplits(this._frame.GetConfigurationType()))
                            {
                                if (wai._connectionType != WallConnectionType.TJoinArrowPointsAtTJoinWallNoJoinToMainWall)
                                {
                                    //if is t arrows and maint wall exts to t joinner //main wall closest part on layer
                                    List<LayerGap> gap = LayerJoinUtilities.GetGapFromTConnectingWall(_frameHost.ParentHost, wai.Wall, _frameManager.FrameHostProfile.GetCurrentLayer(), wai, _frameManager.DatumPlane.BottomToTop);
                                    // Several gaps are combined into one along LeftToRight, giving
                                    // one mid point and one width.
                                    LayerGap gapInfo = gap.CombineGaps(this._frameHost.Fv.LeftToRight);
                                    var splitInfo = new SegmentSplitInfo();
                                    splitInfo.SplitPlateType = SplitPlateTypes.OneWithNumber;
                                    // The plane passes through the gap's mid point, normal to the
                                    // joining wall's profile plane, and the split offset is the
                                    // gap width.
                                    splitInfo.SplitPlane = new FrameDatumPlane(intersectingWallProfile.Host, PlaneUtils.NewPlane(intersectingWallProfile.ProfilePlane.Normal, gapInfo.MidPoint));
                                    splitInfo.SplitOffset = gapInfo.Width;
                                    splitInfo.Settings.Add(SettingsConstants.PlateNumber, -99);
                                    splitInfo.Settings.Add(SettingsConstants.TJoinnerUID, wai.Wall.UniqueId);
                                    splitInfo.Settings.Add(SettingsConstants.SplitTop, true);
                                    splitInfo.Settings.Add(SettingsConstants.SplitBottom, true);
                                    // This value is always false here, because the arrow type is
                                    // excluded above.
                                    splitInfo.Settings.Add(SettingsConstants.SplitReasonIsTJoinWithGap, wai._connectionType == WallConnectionType.TJoinArrowPointsAtTJoinWallNoJoinToMainWall);
                                    splitInfo.SplitReason = SplitReasons.GapInLayer;
                                    // A split whose plane lies at zero distance from one already
                                    // listed is skipped, so two joining walls at the same place
                                    // give one split.
                                    if (!res.Any(x => DoubleUtilities.IsZero(PlaneUtils.GetDistanceBetweenPlanes(x.SplitPlane.FramePlane, splitInfo.SplitPlane.FramePlane))))
                                    {
                                        res.Add(splitInfo);
                                    }
                                }
                            }
                            else
                            {
                                // When joins are allowed without splits, a split is made only when
                                // the joining layer exists and neither end of this wall is a V
                                // join.
                                if (intersectingLayer != null)
                                {

                                    if (!coreInfo.CoreStartInfo._wallJoinType.IsVJoin() && !coreInfo.CoreEndInfo._wallJoinType.IsVJoin())
                                    {
                                        // The joining wall's frames are searched for the one on
                                        // the matching layer.
                                        List<TotalFrame> totalFrames = TotalFrameUtils.GetTotalFramesFromElement(wai.Wall);

                                        if (totalFrames != null)
                                        {
                                            var isAt = totalFrames.Find(x => MideLia.Revit.FramingExtensions4D.Frame.Layers.LayerComparer.IsEqual(_doc, x.LayerInfo, intersectingLayer));
                                            // The joining frame must allow its top to extend, both
                                            // by itself and against this frame.
                                            if (isAt != null
                                                && TopBottomExtender.ValidateForExtendingTop(isAt)
                                                && TopBottomExtender.ValidateForExtendingTop(this._frame, isAt))
                                            {

                                                var splitInfo = new SegmentSplitInfo();
                                                splitInfo.SplitPlateType = SplitPlateTypes.OneWithNumber;
                                                // Here the plane is the joining wall's profile plane
                                                // itself, and the offset is the joining frame's top
                                                // plate height.
                                                splitInfo.SplitPlane = intersectingWallProfile.ProfilePlane;
                                                splitInfo.SplitOffset = PlateFrameExtensionUtils.GetTop_Plate_h(isAt);
                                                splitInfo.Settings.Add(SettingsConstants.PlateRowNumber, 0);
                                                splitInfo.Settings.Add(SettingsConstants.TJoinnerUID, wai.Wall.UniqueId);
                                                splitInfo.Settings.Add(SettingsConstants.SplitTop, true);
                                                // The bottom is split only when the bottom may
                                                // extend too.
                                                splitInfo.Settings.Add(SettingsConstants.SplitBottom, TopBottomExtender.ValidateForExtendingBottom(this._frame, isAt));

                                                if (!res.Any(x => DoubleUtilities.IsZero(PlaneUtils.GetDistanceBetweenPlanes(x.SplitPlane.FramePlane, splitInfo.SplitPlane.FramePlane))))
                                                {
                                                    res.Add(splitInfo);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            catch
            { }

            return res;
        }

        /// <summary>
        /// Built on first use and cached for the life of the updater.
        /// </summary>
        public FramePolygon GetFramePolygon()
        {
            // Never rebuilt, so later frame changes made by the same updater are not reflected in
            // it.
            if (_framePolygon == null)
                _framePolygon = FramePolygon.GetFramePolygon(this);

            return _framePolygon;
        }

        public void UpdateNoggings(NoggingsManager nm, TotalFrame frame, WallFramingManager frameManager,
            List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight, bool isCutOpenings,
            FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
        {
            try
            {
                // A cancel returns quietly; the calling loops check the flag themselves.
                if (Progress.IsShown && Progress.WasTerminatedByUser) return;

                // Vertical free noggings are kept when the frame has splitting horizontals, even
                // with insertion off. Otherwise the manager's beams are deleted.
                if (nm.Settings.Settings.InsertNoggings
                    || (nm.Settings.Settings.StudsType == StudType.VerticalFreeNoggingStud && frame.HasSplitingHorizontals()))
                {
                    var isWoodLog = frame.GetConfigurationType() == ConfigurationType.WoodLog;
                    // The manager, cached polygon, host profile and this updater go to the shared
                    // nogging creator.
                    NoggingsUpdater.CreateUpdateNoggings(nm, GetFramePolygon(),
                              _doc,
                              frame,
                              _frameHost,
                              frameManager.FrameHostProfile,
                              this,
                              realOpeningBoxes, openingBoxesRealHeight, isCutOpenings, verticalSymbol, openingBoxesFromElements);
                }
                else
                {
                    // With insertion off and no exception, the manager's existing beams are
                    // removed.
                    FrameDeleter.Delete(nm, Doc);
                }

            }
            catch { }
        }

        public void UpateProfileNodes(TotalFrame frame)
        {
            try
            {
                if (frame != null)
                {
                    // Runs only when the frame has top or bottom profile nodes.
                    if ((frame.TopProfileNodes != null && frame.TopProfileNodes.Count > 0)
                        || (frame.BottomProfileNodes != null && frame.BottomProfileNodes.Count > 0))
                    {
                        // Opening boxes are taken from the frame with its own flags.
                        var openingBoxes = frame.GetOpeningBoxes(_frameHost.Document,
                            false, true, false, true);

                        if (_frameHost.ParentHost is Wall)
                        {
                            try
                            {
                                // Wall end boxes join the opening boxes; a failure leaves them
                                // out.
                                var wallEndBoxes = OrientedXyzBoxUtils.GetWallEndBoxes(_frameHost.Document, _frameHost.ParentHost as Wall,
                                 frame.SideSegments, frame, _frameManager.FrameHostProfile);
                                openingBoxes.AddRange(wallEndBoxes);
                            }
                            catch { }


                            try
                            {
                                // T join boxes are added the same way, sized by the current layer
                                // width.
                                var tJoinWallBoxes = OrientedXyzBoxUtils.GetTJoinBoxes(_frameHost.Document, _frameHost.ParentHost as Wall,
                                   frame.TJoinsManger, frame, _frameManager.CurrentLayerWidth);
                                openingBoxes.AddRange(tJoinWallBoxes);
                            }
                            catch { }

                        }

                        try
                        {
                            // Each top node gets a fresh ridge stud updater over the same boxes.
                            foreach (var kk in frame.TopProfileNodes)
                            {
                                var ridgeStudCreator = new RidgeStudUpdater(_frameManager, openingBoxes);
                                ridgeStudCreator.CreateUpdateTopRidgeStuds(kk.Ridge, kk);
                            }
                        }
                        catch { }

                        try
                        {
                            var openingsStudsAndRidges = new List<OrientedXYZBox>();
                            openingsStudsAndRidges.AddRange(openingBoxes);
                            // Bottom nodes also see ridge boxes built from the top nodes.
                            var ridgeBoxes = OrientedXyzBoxUtils.GetRidgeBoxes(_frameHost.Document, frame.TopProfileNodes,
                                                frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), _frameHost.Fv.Normal, _frameHost);
                            openingsStudsAndRidges.AddRange(ridgeBoxes);

                            foreach (var kk in frame.BottomProfileNodes)
                            {
                                var ridgeStudCreator = new RidgeStudUpdater(_frameManager, openingsStudsAndRidges);
                                ridgeStudCreator.CreateUpdateBottomRidgeStuds(kk.Ridge, kk);
                            }
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Syncs the T joins with the ones the wall needs. Cross joins are always rebuilt. Joins
        /// are added for new walls, removed for walls no longer joined, and re-centred for the
        /// rest. Joins not allowed are marked "DELETE", their beams removed, and they are taken out
        /// before creation.
        /// </summary>
        public void UpdateTJoins(TotalFrame totalWallFrame, double verticalStudB, List<OrientedXYZBox> openingBoxes)
        {
            try
            {
                if (_frameHost.ParentHost is Wall)
                {
                    // A frame without a T join manager gets an empty one, so the loops below can
                    // run.
                    if (totalWallFrame.TJoinsManger == null)
                    {
                        totalWallFrame.TJoinsManger = new TJoinManager() { TJoins = new List<TJoinInfo>() };
                    }
                    // Needed joins come from the current document and host, using the stud width
                    // B.
                    var neededTJoinInfo = TJoinManager.GetNeededTTypeJoins(_doc, _frameHost,
                                                        verticalStudB, _frameManager.FrameHostProfile, totalWallFrame);

                    // Walks backwards so RemoveAt keeps the indexes valid.
                    for (int i = totalWallFrame.TJoinsManger.TJoins.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            var tJoinInfo = totalWallFrame.TJoinsManger.TJoins[i];

                            // Cross joins are deleted with their beams each time and rebuilt from
                            // the needed list below.
                            if (tJoinInfo.TConnectionType == TJoinConnectionType.Cross)
                            {
                                FrameDeleter.Delete(tJoinInfo, Doc);
                                totalWallFrame.TJoinsManger.TJoins.RemoveAt(i);
                            }
                        }
                        catch { }
                    }
                    foreach (var neededtJoinInfo in neededTJoinInfo)
                    {
                        if (neededtJoinInfo.IsCrossJoin)
                        {
                            foreach (var crossJoin in neededtJoinInfo.CrossJoins)
                            {
                                // A cross join is added only for a wall that has no join yet.
                                if (totalWallFrame.TJoinsManger.TJoins.All(
                                        x => x.ConnectorWallUID != crossJoin.Info.Wall.UniqueId))
                                {
                                    // New joins get the default T join type and connection config.
                                    var tJoinInfo = TotalFrameUtils.CreateTJoinInfo(crossJoin.Info
                                        , _doc, _frameHost, crossJoin.Info.Wall
                                        , _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame.TJoinType, _wallsProfile);
                                    tJoinInfo.ConnectionConfig = totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame.TConnectionConfig;
                                    totalWallFrame.TJoinsManger.TJoins.Add(tJoinInfo);
                                }
                            }

                            continue;
                        }

                        // A plain T join is added the same way, only for a wall that has no join
                        // yet.
                        if (totalWallFrame.TJoinsManger.TJoins.All(
                                x => x.ConnectorWallUID != neededtJoinInfo.Wall.UniqueId))
                        {
                            var tJoinInfo = TotalFrameUtils.CreateTJoinInfo(neededtJoinInfo
                                , _doc, _frameHost, neededtJoinInfo.Wall
                                , _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame.TJoinType, _wallsProfile);
                            tJoinInfo.ConnectionConfig = totalWallFrame.GetDefaultFrameInfo().DefaultWallFrame.TConnectionConfig;
                            totalWallFrame.TJoinsManger.TJoins.Add(tJoinInfo);
                        }
                    }

                    for (int i = totalWallFrame.TJoinsManger.TJoins.Count - 1; i >= 0; i--)
                    {
                        try
                        {
                            var currentTJoinInfo = totalWallFrame.TJoinsManger.TJoins[i];

                            // The join's wall is looked up among the needed joins, then among
                            // their cross joins.
                            WallAndInteger walType = null;
                            try
                            {
                                walType = neededTJoinInfo.Find(x => x.Wall.UniqueId == currentTJoinInfo.ConnectorWallUID);
                                if (walType == null)
                                {
                                    var _ = neededTJoinInfo.Where(x => x.IsCrossJoin).SelectMany(x => x.CrossJoins).
                                         FirstOrDefault(x => x.Info.Wall.UniqueId == currentTJoinInfo.ConnectorWallUID);
                                    if (_ != null)
                                    {
                                        walType = _.Info;
                                    }
                                }
                            }
                            catch { }
                            if (walType == null)
                            {
                                // Walls no longer joined lose their beams and their entry.
                                FrameDeleter.Delete(currentTJoinInfo, Doc);
                                totalWallFrame.TJoinsManger.TJoins.RemoveAt(i);
                            }
                            else
                            {
                                if (currentTJoinInfo.TConnectionType != TJoinConnectionType.Cross)
                                {
                                    // Remaining non-cross joins get their centre curve reset to
                                    // the joining wall's current centre line.
                                    totalWallFrame.TJoinsManger.TJoins[i].CenterSegment.ProfileCurve
                                        .SetCurve(
                                            TotalFrameUtils.GetCenterLine(walType, _doc, _frameHost, walType.Wall, _wallsProfile));
                                }
                            }
                        }
                        catch { }
                    }

                    foreach (var needed in neededTJoinInfo)
                    {
                        // Gap splits for the joining wall come from _neededTJoinSplits, so
                        // PrepareSplitInfo must run before this.
                        var gapByTJoiner = new List<SegmentSplitInfo>();

                        List<Tuple<TJoinInfo, SegmentSplitInfo>> tJoinInfoWithGapTJoinerInfoTuples
                                            = new List<Tuple<TJoinInfo, SegmentSplitInfo>>();
                        if (needed.IsCrossJoin)
                        {
                            foreach (var crossJoin in needed.CrossJoins)
                            {
                                var existing = totalWallFrame.TJoinsManger.TJoins.FirstOrDefault(
                                           x => x.ConnectorWallUID == crossJoin.Info.Wall.UniqueId);
                                // existing is assumed non-null here, since a join was added for
                                // every needed wall above; a null throws and the outer catch ends
                                // the whole update.
                                gapByTJoiner = _neededTJoinSplits.FindAll(x => x.SplitReason == SplitReasons.GapInLayer
                                   && x.GetSetting(SettingsConstants.TJoinnerUID) == existing.ConnectorWallUID);

                                // AllowTJoin decides from the gap splits, the configuration and
                                // the connection type.
                                var allowTJoin = AllowTJoin(totalWallFrame, gapByTJoiner, crossJoin.Info, _frameManager);
                                SegmentSplitInfo firstCurrent = null;
                                if (gapByTJoiner.Count > 0)
                                {
                                    // Only the first gap split is paired with the join.
                                    firstCurrent = gapByTJoiner[0];
                                }

                                {
                                    if (allowTJoin)
                                    {
                                        tJoinInfoWithGapTJoinerInfoTuples.Add(new Tuple<TJoinInfo, SegmentSplitInfo>(existing, firstCurrent));
                                    }
                                    else
                                    {
                                        // "DELETE" replaces the wall uid, so the join is removed
                                        // below, after this needed join is handled.
                                        existing.ConnectorWallUID = "DELETE";
                                    }
                                }
                            }
                        }
                        else
                        {
                            var existing = totalWallFrame.TJoinsManger.TJoins.FirstOrDefault(
                                          x => x.ConnectorWallUID == needed.Wall.UniqueId);
                            gapByTJoiner = _neededTJoinSplits.FindAll(x => x.SplitReason == SplitReasons.GapInLayer
                                  && x.GetSetting(SettingsConstants.TJoinnerUID) == existing.ConnectorWallUID);

                            var allowTJoin = AllowTJoin(totalWallFrame, gapByTJoiner, needed, _frameManager);
                            SegmentSplitInfo firstCurrent = null;
                            if (gapByTJoiner.Count > 0)
                            {
                                firstCurrent = gapByTJoiner[0];
                            }

                            {
                                if (allowTJoin)
                                {
                                    tJoinInfoWithGapTJoinerInfoTuples.Add(new Tuple<TJoinInfo, SegmentSplitInfo>(existing, firstCurrent));
                                }
                                else
                                {
                                    existing.ConnectorWallUID = "DELETE";
                                }
                            }
                        }

                        // Beams of marked joins are removed first, then the entries.
                        totalWallFrame.TJoinsManger.TJoins.Where(x => x.ConnectorWallUID == "DELETE")
                            .ForEachExt(x => { x.CenterSegment.RemoveAllBeams(Doc); }); //remove beams without the need to use the feature;
                        totalWallFrame.TJoinsManger.TJoins.RemoveAll(x => x.ConnectorWallUID == "DELETE"); //from remove collection;

                        if (tJoinInfoWithGapTJoinerInfoTuples.Any())
                        {
                            // The allowed joins and their gap splits are created or updated
                            // together, once per needed join.
                            TJoinUpdater.CreateUpdateTJoin(
                                _frameHost, _doc, totalWallFrame, tJoinInfoWithGapTJoinerInfoTuples,
                                _frameManager.FrameHostLevel, openingBoxes, _wallsProfile);
                        }
                    }
                }
            }
            catch { }


        }

        /// <summary>
        /// A T join is allowed when a gap split exists or the configuration allows joins without
        /// splits. For the arrow-with-no-join type, the gap check decides instead.
        /// </summary>
        public static bool AllowTJoin(TotalFrame totalWallFrame, List<SegmentSplitInfo> gapByTJoiner, WallAndInteger wai, WallFramingManager framingManager)
        {
            bool isTjoinNeededWithoutSplits = LayerJoinUtilities.IsTJoinAllowedWithoutSplits(totalWallFrame.GetConfigurationType());

            bool allowTJoin = gapByTJoiner.Count > 0 || isTjoinNeededWithoutSplits;
            // For example, a configuration that needs splits and has one gap split gives true and
            // skips the recheck; with no gap split it gives false, and for the arrow type the gap
            // check then decides. A configuration allowed without splits always rechecks the arrow
            // type.
            if ((!allowTJoin || isTjoinNeededWithoutSplits) && wai._connectionType == WallConnectionType.TJoinArrowPointsAtTJoinWallNoJoinToMainWall)
            {
                allowTJoin = LayerJoinUtilities.IsTjoinNeededForTwithGap(framingManager.FrameHost.ParentHost,
                    wai.Wall, framingManager.FrameHostProfile.GetCurrentLayer(), wai, framingManager.DatumPlane.BottomToTop);
            }

            return allowTJoin;
        }

        public void ReUpdateSides(TotalFrame totalWallFrame, WallFramingManager wallFramingMngr)
        {
            try
            {
                // Side joins are found again in the document before the sides are rebuilt.
                totalWallFrame.FindSideSegmentsJoinsTo(wallFramingMngr.FrameHost.Document);
                UpdateSideSegmentsTopBottomJoin(totalWallFrame);
            }
            catch { }
        }

        /// <summary>
        /// When the frame has no sides yet, they are calculated twice around clearing the side
        /// cut-out openings, so the final sides take the cleared state into account.
        /// </summary>
        public void UpdateSideSegments(TotalFrame totalWallFrame, WallFramingManager wallFramingMngr, bool isFinalUpdateRound = true, bool isShortUpdate = false)
        {
            try
            {
                if (totalWallFrame.SideSegments != null)
                {
                    // The calculator reads the manager, so it sees the frame that manager was
                    // built for.
                    FrameEndsCalculator fec = new FrameEndsCalculator(wallFramingMngr);
                    // Needed sides; isShortUpdate is passed through.
                    List<EndFrameSegment> segmentsNew = fec.GetFrameHostSideSegments(isShortUpdate);

                    if (totalWallFrame.SideSegments == null || ((totalWallFrame.SideSegments != null) && (totalWallFrame.SideSegments.Count == 0)))
                    {
                        totalWallFrame.SideSegments = segmentsNew;

                        SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(_frameManager);
                        segmentsNew = fec.GetFrameHostSideSegments(false);
                        SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(_frameManager);
                        totalWallFrame.SideSegments = segmentsNew;

                    }

                    // Curtain wall sides with no curtain lines are set to zero.
                    wallFramingMngr.CurtainWallModel.SetWallSideToZeroIfNoCurtainLines(totalWallFrame.SideSegments);

                    // With no needed sides the current ones are left as they are.
                    if (segmentsNew != null && segmentsNew.Count > 0)
                    {
                        // Current sides are updated from the needed ones in place.
                        EndSegmentUpdaterUtils.UpdateCurrentFromNeeded(segmentsNew, totalWallFrame.SideSegments, _doc);

                        var recFrameByMainMgr = new RecalculateFrameEndsExtensionByMainFrame(wallFramingMngr);
                        recFrameByMainMgr.RecalculateFrameExtensionByMainFrame(totalWallFrame.SideSegments);
                        SideCutOutOpeningManager.NulifySidesIfHasSideCutOutOpening(wallFramingMngr);
                        // Each side's beams are rebuilt in turn.
                        totalWallFrame.SideSegments.ForEach(x => UpdateSide(x, isFinalUpdateRound));
                    }
                }
            }
            catch { }
        }

        public void UpdateSideSegmentsTopBottomJoin(TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame.SideSegments != null && totalWallFrame.SideSegments.Count > 0)
                {
                    foreach (var side in totalWallFrame.SideSegments)
                    {
                        UpdateSide(side);
                    }
                }

            }
            catch { }

            // V join parameters are written even when the side update threw.
            UpdateVJoinParameters(totalWallFrame);

        }

        public void UpdateVJoinParameters(TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame.SideSegments != null && totalWallFrame.SideSegments.Count > 0)
                {
                    foreach (var side in totalWallFrame.SideSegments)
                    {
                        // V join angles first, then the plate shortening that ties plates to a
                        // stud.
                        UpdateVJoinParameters(side);
                        UpdatePlateShortenParameterFromWallEnd(side);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// For Shorten mode, sets the lengthen parameter on the plate beams nearest the end. The
        /// value is the negative distance to the Nth stud plus the configured lengthen distance,
        /// and the beams' start or end data are tied to that stud.
        /// </summary>
        private void UpdatePlateShortenParameterFromWallEnd(EndFrameSegment frameEnd)
        {
            try
            {
                if (frameEnd.ConnectionConfig.FrameJoinSpitInfo.SplitType == SplitMode.Shorten)
                {
                    var frameWidth = TotalFrameUtils.GetFrameWidth(_doc, _frameManager.Frame.SideSegments, _frameManager.FrameHostProfile, _frameManager.Frame);
                    var frame_verticals = TotalFrameUtils.GetFrameVerticalsForSplitPurposes(_frameManager.Frame, _doc);

                    // Right ends count inward, so the direction is reversed, as in the split
                    // settings.
                    var dir = _frameManager.DatumPlane.LeftToRight;
                    if (frameEnd.Side == FrameSide.Right)
                    {
                        dir = _frameManager.DatumPlane.LeftToRight.Negate();
                    }

                    var ordered_verticals = OrderVerticals(frame_verticals, frameEnd.ProfileCurve.GetStartPoint(), dir);

                    // Left ends write the start lengthen parameter and use the beam's first
                    // endpoint; right ends use the end parameter and the second endpoint.
                    var parameterName = GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName();
                    var endPoint = 0;
                    var profilePlaneVec = _frame.CommonWallFrameInfo.FrameV.LeftToRight;
                    var isStartWallEnd = true;

                    if (frameEnd.Side == FrameSide.Right)
                    {
                        parameterName = GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName();
                        endPoint = 1;
                        profilePlaneVec = _frame.CommonWallFrameInfo.FrameV.LeftToRight.Negate();
                        isStartWallEnd = false;
                    }

                    // Same count rule as in ApplyFrameEndsSplitSettings.
                    if (ordered_verticals.Count() > frameEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition - 1)
                    {
                        var splittingStudLine = ordered_verticals[frameEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition - 1].SegmentLine;
                        var splittingFamInst = ordered_verticals[frameEnd.ConnectionConfig.FrameJoinSpitInfo.SplitAtStudPossition - 1].SegmentBeam;
                        if (IsValidSplitAtStudDistance(frameEnd, splittingStudLine, frameWidth))
                        {
                            // The plane passes through the end's start point, with its normal
                            // along the direction into the frame from that end.
                            var studPlane = PlaneUtils.NewPlane(profilePlaneVec, frameEnd.ProfileCurve.GetStartPoint());
                            var topSegments = _frame.TopLeftProfileSegmentGroup;
                            var topSegmentsSide = _frame.TopRightProfileSegmentGroup;
                            // The top segment nearest the plane is searched in both top groups.
                            var segmentClosestToPlane = ProfileSegmentUtils.GetSegmentClosestToPlane(studPlane, topSegments.Segments, topSegmentsSide.Segments);

                            var bottomSegments = _frame.BottomLeftProfileSegmentGroup;
                            var bottomSegmentsSide = _frame.BottomRightProfileSegmentGroup;
                            var bottomSegmentClosestToPlane = ProfileSegmentUtils.GetSegmentClosestToPlane(studPlane, bottomSegments.Segments, bottomSegmentsSide.Segments);

                            if (segmentClosestToPlane != null)
                            {
                                var foundBeams = new List<Element>();
                                // Only the beams nearest the plane get the parameter and the stud
                                // data.
                                var beamsClosestToPlane = ProfileSegmentUtils.GetBeamsClosestToPlaneAndRemaining(studPlane, segmentClosestToPlane, _doc, out foundBeams);
                                beamsClosestToPlane.ForEachExt(x =>
                                {
                                    x.SetParameterValue(parameterName, CalculateShortenOffset(x, splittingStudLine, endPoint) + frameEnd.ConnectionConfig.FrameJoinSpitInfo.LengthenDistance);
                                });
                                if (isStartWallEnd)
                                {
                                    beamsClosestToPlane.ForEachExt(x =>
                                    {
                                        // The beam's start data is tied to the splitting stud,
                                        // with only the first flag set.
                                        BeamCreator.SetStartData(x, splittingFamInst, true, false, false, false);
                                    });
                                }
                                else
                                {
                                    beamsClosestToPlane.ForEachExt(x =>
                                    {
                                        BeamCreator.SetEndData(x, splittingFamInst, true, false, false, false);
                                    });
                                }
                            }

                            // The bottom plates get the same treatment.
                            if (bottomSegmentClosestToPlane != null)
                            {
                                var foundBeams = new List<Element>();
                                var beamsClosestToPlane = ProfileSegmentUtils.GetBeamsClosestToPlaneAndRemaining(studPlane, bottomSegmentClosestToPlane, _doc, out foundBeams);
                                beamsClosestToPlane.ForEachExt(x =>
                                {
                                    x.SetParameterValue(parameterName, CalculateShortenOffset(x, splittingStudLine, endPoint) + frameEnd.ConnectionConfig.FrameJoinSpitInfo.LengthenDistance);
                                });
                                if (isStartWallEnd)
                                {
                                    beamsClosestToPlane.ForEachExt(x =>
                                    {
                                        BeamCreator.SetStartData(x, splittingFamInst, true, false, false, false);
                                    });
                                }
                                else
                                {
                                    beamsClosestToPlane.ForEachExt(x =>
                                    {
                                        BeamCreator.SetEndData(x, splittingFamInst, true, false, false, false);
                                    });
                                }
                            }
                        }
                    }
                }
            }
            catch { }

        }

        private double CalculateShortenOffset(Element x, Line splittingStudLine, int endPoint)
        {
            // 0 is returned when the distance cannot be computed.
            double shortenOffset = 0d;
            try
            {
                // The distance is made negative so the beam is shortened back to the stud. For
                // example, an end 0.4 past the stud with a lengthen distance of 0.05 gives -0.35.
                shortenOffset = PointUtils.GetDistance(x.GetLocationCurveCurve().GetEndPoint(endPoint),
                                   splittingStudLine.GetEndPoint(0),
                                   _frame.CommonWallFrameInfo.FrameV.LeftToRight);
                shortenOffset = -shortenOffset;
            }
            catch { }

            return shortenOffset;
        }

        /// <summary>
        /// Callback for the plate updaters. SideSegments[0] is treated as the start side and [1] as
        /// the end. It records the lengthen setting and the joining beam, and returns twice the
        /// side symbol offset. It returns 0 when the side's beams were deleted by another element
        /// or when anything fails.
        /// </summary>
        public double SetFlangeForTop(bool startFlange, ProfileSegment topBottomSegment)
        {
            try
            {
                // Index 0 is taken as the start side, whatever its Side value; a missing index
                // throws and 0 is returned.
                var side = _frame.SideSegments[0];
                if (!startFlange)
                {
                    side = _frame.SideSegments[1];
                }

                try
                {
                    if (side.ConnectionConfig.FrameJoinSpitInfo != null)
                    {
                        // A segment without a curve, one whose ends meet the side within 1.0, or
                        // the global detection mode gets the lengthen setting.
                        if ((topBottomSegment.ProfileCurve == null
                            || IsSegmentsJoining(topBottomSegment, side))
                            || FullTopBottomProfileUpdaterBase.IsNewWayOfDetectingLengthenParametersForSplitted
                            )
                        {
                            // The parameter name follows the side's Side: start for Left, end
                            // otherwise.
                            if (side.Side == FrameSide.Left)
                            {
                                topBottomSegment.SetSetting(GLOBAL_PARAMETERS.GetBeamLenghthenStartParameterName(), side.ConnectionConfig.FrameJoinSpitInfo.LengthenDistance);
                            }
                            else
                            {
                                topBottomSegment.SetSetting(GLOBAL_PARAMETERS.GetBeamLenghthenEndParameterName(), side.ConnectionConfig.FrameJoinSpitInfo.LengthenDistance);
                            }
                        }
                    }
                }
                catch { }

                FamilySymbol symbol = null;
                // Without a first framing beam on the side, 0 is returned.
                var sidebeam = side.GetFirstFramingBeam(_doc);
                if (sidebeam != null)
                {
                    var areCategoryKnown = false;
                    try
                    {
                        // Reading Category has its own try, so an error leaves the flag false.
                        areCategoryKnown = sidebeam.Category != null;
                    }
                    catch { }

                    try
                    {
                        if (areCategoryKnown)
                        {
                            try
                            {
                                if ((IsSegmentsJoining(topBottomSegment, side))
                                    || FullTopBottomProfileUpdaterBase.IsNewWayOfDetectingLengthenParametersForSplitted
                                )
                                {
                                    if (startFlange)
                                    {
                                        // The side beam is recorded as what the plate joins to at
                                        // that end.
                                        topBottomSegment.JoinsToOnStart = sidebeam;
                                    }
                                    else
                                    {
                                        topBottomSegment.JoinsToOnEnd = sidebeam;
                                    }
                                }
                            }
                            catch { }
                        }
                    }

                    catch { }

                    FrameSide frameSide = FrameSide.Left;
                    if (!startFlange)
                    {
                        frameSide = FrameSide.Right;
                    }

                    if (!string.IsNullOrWhiteSpace(side.ThisElementUidDeletedThisFrameEndBeams))
                    {
                        bool beamsAreGone = !side.GetAllBeams(_doc).Any();
                        if (beamsAreGone)
                        {
                            return 0;
                        }
                    }

                    var frameEndCalculator = new FrameEndsCalculator(_frameManager);
                    // For example, a side symbol offset of 0.075 returns 0.15.
                    var topBottomoffset = frameEndCalculator.GetSideFamilySymbolOffset(frameSide) * 2;
                    return topBottomoffset;
                }
            }
            catch { }
            return 0;
        }

        /// <summary>
        /// Ends count as joining when any pair of endpoints lies within 1.0 internal unit.
        /// </summary>
        private static bool IsSegmentsJoining(ProfileSegment topBottomSegment, EndFrameSegment frameEndSegment)
        {
            // Either end of one matching either end of the other counts; for example, ends 0.6
            // apart join, ends 1.2 apart do not.
            return (frameEndSegment.ProfileCurve.GetStartPoint().DistanceTo(topBottomSegment.ProfileCurve.GetStartPoint()) < 1.0)
                                            || (frameEndSegment.ProfileCurve.GetEndPoint().DistanceTo(topBottomSegment.ProfileCurve.GetStartPoint()) < 1.0)
                                            || (frameEndSegment.ProfileCurve.GetStartPoint().DistanceTo(topBottomSegment.ProfileCurve.GetEndPoint()) < 1.0)
                                            || (frameEndSegment.ProfileCurve.GetEndPoint().DistanceTo(topBottomSegment.ProfileCurve.GetEndPoint()) < 1.0);
        }

        private void UpdateSide(EndFrameSegment frameEnd, bool isFinalUpdateRound = true)
        {
            try
            {
                if (frameEnd != null)
                {
                    // Side beams are built by the custom join framer with the host level and
                    // _frame.
                    new CustomJoinFramer(_frameManager)
                        .UpdateSideProfileBeams(_frameHost, _doc, frameEnd, _frameManager.FrameHostLevel, _frame);
                }
            }
            catch { }
        }

        private void UpdateVJoinParameters(EndFrameSegment sideSegment)
        {
            if (sideSegment.JoinType.IsVJoin())
            {
                try
                {
                    // Vertical and horizontal angles start at half the angle between the walls.
                    // The vertical cut is 0 when cutting by angle is off, and recalculated for
                    // non-mitred V joins.
                    var angleVect = sideSegment.AngleBetweenConnectingWalls / 2;
                    // For example, walls at 90 give 45 for both angles, or 0 for the vertical one
                    // when angle cutting is off.
                    var angleHor = 0.0;
                    angleHor = sideSegment.AngleBetweenConnectingWalls / 2;
                    if (!sideSegment.ConnectionConfig.FrameJoinSpitInfo.CutEndByConnectionAngle)
                    {
                        angleVect = 0;
                    }
                    else if (sideSegment.VJoinData.IsVJoinAndNonMittered())
                    {
                        angleVect = TopBottomVJoinExtender.RecalculateJoinAngleT(sideSegment.AngleBetweenConnectingWalls / 2);
                    }

                    var allbeams = sideSegment.GetAllBeams(_doc);
                    foreach (var i in allbeams)
                    {
                        VJoinUpdaterUtils.SetVConnectionParameters(sideSegment, _frame, i, angleVect, angleHor, _doc);
                        // The mitred flag is written as a named parameter on every side beam.
                        i.SetParameterValue("Mitered Top&Bottom Plates", sideSegment.VJoinData.IsVJoinAndMittered());
                    }
                }
                catch { }
            }
            else
            {
                try
                {
                    // F joins clear the mitred flag and set the plate join angle along the
                    // direction into the frame from that end.
                    if (sideSegment.JoinType.IsFJoin())
                    {
                        var nearBeams = sideSegment.GetAllBeams(_doc);
                        foreach (var i in nearBeams)
                        {
                            i.SetParameterValue("Mitered Top&Bottom Plates", false);
                            if (sideSegment.Side == FrameSide.Left)
                            {
                                VJoinUpdaterUtils.SetVJoinAngleForTopBotomBeamsJoiningSide(_frame, i, sideSegment.AngleBetweenConnectingWalls, _doc, _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(),
                                        GLOBAL_PARAMETERS.V_JOIN_ANGLE_START);
                            }
                            else
                            {
                                VJoinUpdaterUtils.SetVJoinAngleForTopBotomBeamsJoiningSide(_frame, i, sideSegment.AngleBetweenConnectingWalls, _doc, _frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ().Negate(),
                                        GLOBAL_PARAMETERS.V_JOIN_ANGLE_END);
                            }
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Computes the top and bottom insertion curves after offsets: left group in order, then
        /// the right group reversed, giving one continuous run.
        /// </summary>
        public void CalculateTopBottomLinesWithOffset(out List<Curve> topCurvesWithOfffsets,
            out List<Curve> bottomCurvesWithOfffsets)
        {
            topCurvesWithOfffsets = new List<Curve>();
            bottomCurvesWithOfffsets = new List<Curve>();
            var i = 0;
            var thickness = 0.0;
            var unknown = false;
            try
            {
                // Only ApplyOffsets is called on this updater.
                var topProfileUpdater = TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);
                topProfileUpdater.ApplyOffsets(_frameManager.NeededTopProfileModel, true, _frameManager.Frame.IsTopRotateBySlope());
                foreach (var j in _frameManager.NeededTopProfileModel.LeftSegmentGroup.Segments)
                {
                    // One insert curve per left top segment, with offset 0.0 in the calculator.
                    topCurvesWithOfffsets.Add(new TopProfileInsertLineCalculator(_frameManager, 0.0).GetTopInsertCurve(j));
                }


                var right = _frameManager.NeededTopProfileModel.RightSegmentGroup.Segments.ToList();
                // The right group, reversed, follows the left one.
                right.Reverse();
                foreach (var j in right)
                {
                    topCurvesWithOfffsets.Add(new TopProfileInsertLineCalculator(_frameManager, 0.0).GetTopInsertCurve(j));
                }
            }
            catch { }

            // Bottom curves have their own try, so a failure on the top side still lets them be
            // computed.
            try
            {
                var bottomProfileUpdater = BottomProfileUpdaterFactory.Create(_frame, _frameManager, _frameManager.FramingSymbols, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);
                bottomProfileUpdater.ApplyOffsets(_frameManager.NeededBottomProfileModel, true, _frame.IsBottomRotateBySlope());

                var calculator = new BottomProfileInsertLineCalculator(_frameManager, 0.0);
                foreach (var j in _frameManager.NeededBottomProfileModel.LeftSegmentGroup.Segments)
                {
                    bottomCurvesWithOfffsets.Add(calculator.GetBottomSegmentInsertCurve2(j));
                }


                var right = _frameManager.NeededBottomProfileModel.RightSegmentGroup.Segments.ToList();
                right.Reverse();
                foreach (var j in right)
                {
                    bottomCurvesWithOfffsets.Add(calculator.GetBottomSegmentInsertCurve2(j));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Like CalculateTopBottomLinesWithOffset, but it uses a bottom segment's uncut version
        /// when that is to be placed.
        /// </summary>
        public void CalculateTopBottomLinesWithOffsetV2(out List<Curve> topCurvesWithOfffsets,
            out List<Curve> bottomCurvesWithOfffsets)
        {
            topCurvesWithOfffsets = new List<Curve>();
            bottomCurvesWithOfffsets = new List<Curve>();
            int i = 0;
            try
            {
                var topProfileUpdater = TopProfileUpdaterFactory.Create(_frameManager, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);
                topProfileUpdater.ApplyOffsets(_frameManager.NeededTopProfileModel, true, _frameManager.Frame.IsTopRotateBySlope());
                foreach (var j in _frameManager.NeededTopProfileModel.LeftSegmentGroup.Segments)
                {
                    topCurvesWithOfffsets.Add(new TopProfileInsertLineCalculator(_frameManager, 0.0).GetTopInsertCurve(j));
                }


                var right = _frameManager.NeededTopProfileModel.RightSegmentGroup.Segments.ToList();
                right.Reverse();
                foreach (var j in right)
                {
                    topCurvesWithOfffsets.Add(new TopProfileInsertLineCalculator(_frameManager, 0.0).GetTopInsertCurve(j));
                }
            }
            catch { }
            try
            {
                var bottomProfileUpdater = BottomProfileUpdaterFactory.Create(_frame, _frameManager, _frameManager.FramingSymbols, OpeningBoxes, _neededTJoinSplits, _neededTopBottomPlateSplits, SetFlangeForTop, false);
                bottomProfileUpdater.ApplyOffsets(_frameManager.NeededBottomProfileModel, true, _frame.IsBottomRotateBySlope());

                var calculator = new BottomProfileInsertLineCalculator(_frameManager, 0.0);
                foreach (var j in _frameManager.NeededBottomProfileModel.LeftSegmentGroup.Segments)
                {
                    // A segment marked to place its uncut version contributes that version's
                    // insert curve.
                    if (j.UnCutSegment != null && j.PlaceUncutSegment)
                    {
                        bottomCurvesWithOfffsets.Add(calculator.GetBottomSegmentInsertCurve2(j.UnCutSegment));
                    }
                    else
                    {
                        bottomCurvesWithOfffsets.Add(calculator.GetBottomSegmentInsertCurve2(j));
                    }
                }


                var right = _frameManager.NeededBottomProfileModel.RightSegmentGroup.Segments.ToList();
                right.Reverse();
                foreach (var j in right)
                {
                    if (j.UnCutSegment != null && j.PlaceUncutSegment)
                    {
                        bottomCurvesWithOfffsets.Add(calculator.GetBottomSegmentInsertCurve2(j.UnCutSegment));
                    }
                    else
                    {
                        bottomCurvesWithOfffsets.Add(calculator.GetBottomSegmentInsertCurve2(j));
                    }
                }
            }
            catch
            {
            }
        }

        public void DeleteFrame(TotalFrame totalWallFrame, bool startProgress = true)
        {
            try
            {
                // The bar is shown only when asked, without hiding an earlier one first as
                // StartProgress does.
                if (startProgress)
                {
                    Ac.ProgressBar.Progress.Show(Localization.GetString("messageDeletingFrame"), true);
                    Ac.ProgressBar.Progress.ShowCancelButton();
                }
            }
            catch { }
            try
            {
                FrameDeleter deleter = new FrameDeleter(_doc);
                // The deleter removes the frame's elements from _doc.
                deleter.Delete(totalWallFrame);
            }
            catch
            {
            }
            finally
            {
                // The bar is hidden whether or not the delete succeeded.
                if (startProgress)
                {
                    Ac.ProgressBar.Progress.Hide(true);
                }
            }
        }


    }
}
