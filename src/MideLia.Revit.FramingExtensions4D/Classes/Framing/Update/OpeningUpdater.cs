using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.Extentions.Calculate.Intersections;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.DefaultOpeningModel.Configurations;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.FramingInfo;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Header;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.FrameData;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.JoinItemStud;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model.Standard;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model.Standard.Dependant;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model.Standard.Quantity;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model.Standard.Quantity.SingleFramingElements;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Model.Standard.Quantity.SingleFramingElements.Braces;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Bottom;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Extend;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.HeaderFrame.CrippleRidge;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Joins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.MostInsideSyplementaryFraming.BetweenOpenings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Number;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PostUpdate;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.SideCutOutOpening;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.TopSupportHeader;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Trimmer;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Settings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Sheathing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.WallFraming;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.Comparers;
using MideLia.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using Autodesk.Revit.DB;
using MideLia.ElementUtils;
using MideLia.Geometry;
using MideLia.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters.PreUpdate;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Revit.WPFStyles.ObservableCollections;
using Ac.ProgressBar;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;
using MideLia.ElementUtils.StorageClasses;
using MideLia.Revit.Extentions.Create.Curves;
using MideLia.Revit.Extentions.Create.Points;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomDetails.Details;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.DefaultsInitialization;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.DependantSettings;
using MideLia.Revit.FramingExtensions4D.Classes.Intersect.Extentions;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Holds no instance state; the public static fields below are replaced on each opening pass,
    /// so values left by one pass are visible to any caller until the next pass overwrites them.
    /// </summary>
    public static class OpeningUpdater
    {
        /// <summary>
        /// Recreated at the start of every pass that has at least one opening. Its Intersector has
        /// checks turned off for the horizontal phase, is switched on and initialised in
        /// CreateUpdateVerticalOpeningElements, and gets kings and trimmers added in
        /// PostOpeningsUpdate before MarkOutIntersectingKings runs.
        /// </summary>
        public static OpeningOverlayManager OverlayManagerSingelton;

        /// <summary>
        /// Sorted vertical stud segments handed to the top and bottom cripple updater factories. It
        /// is set to null when AutoAllignCripplesWithStuds is off, and keeps its previous value
        /// when GetVerticalSegments throws or when every opening in the pass is joined.
        /// </summary>
        public static List<VerticalFrameSegment> _verticalSegmenstForCripples;

        /// <summary>
        /// Top-level update for a FramingUpdater: nothing happens when frame.FrameOpenings is null,
        /// and every exception is caught and ignored, so the caller never sees an error and the
        /// frame may be left partly updated.
        /// </summary>
        public static void UpdateOpenings(FramingUpdater updater)
        {
            try
            {
                var frame = updater._frame;
                var frameManager = updater._frameManager;
                if (frame.FrameOpenings != null)
                {
                    var doc = frameManager.FrameHost.Document;
                    List<FrameOpening> openingsToDelete, openingsToAdd, openingsToUpdate;
                    // Snapshot of the openings as the host reports them now; this list is the
                    // first argument of GetOpeningChanges and is compared with the openings
                    // already stored on the frame.
                    var currentframeListOfOpenings = frameManager.FrameHostOpenings.ToList();
                    GetOpeningChanges(currentframeListOfOpenings,
                        frame.FrameOpenings,
                        out openingsToDelete,
                        out openingsToAdd,
                        out openingsToUpdate,
                        doc,
                        frameManager.FrameHost,
                        frame,
                        frameManager.FrameHostProfile.ProfilePlane);
                    
                    // Framing of openings no longer on the host is removed before anything is
                    // created, so new elements are not checked against elements that are about to
                    // go.
                    FrameDeleter.Delete(openingsToDelete, updater.Doc);
                    // First pass frames only the newly found openings; it returns true only when
                    // the user cancelled from the progress bar.
                    var cancelled = UpdateOpenings(frameManager.FrameHost,
                        doc,
                        openingsToAdd,
                        frameManager.FramingSymbols.VerticalStudSymbol.Symbol,
                        frameManager.FrameHostLevel,
                        frame,
                        updater,
                        frameManager.FrameHostProfile,
                        updater._frameManager);
                    // On cancel frame.FrameOpenings is never reassigned, so the frame keeps its
                    // previous list, including entries whose framing was just deleted.
                    if (cancelled)
                    {
                        return;
                    }
                    // Openings dropped from the host are left out here because only the matched
                    // and the new openings are kept in the stored list.
                    openingsToUpdate.AddRange(openingsToAdd);
                    frame.FrameOpenings = openingsToUpdate;
                    // Each opening, matched or new, gets its info recomputed against the current
                    // host profile before the list is sorted and framed again.
                    foreach (var frameOpening in frame.FrameOpenings)
                    {
                        RefreshOpeningInfo(frameOpening, doc, frame, frameManager);
                    }
                    // Sorted using the datum plane's BottomToTop direction; the second pass below
                    // walks the list in this order in its vertical phase.
                    frame.FrameOpenings = FrameOpeningUtils.SortFrameOpenings(frame.FrameOpenings, frameManager.DatumPlane.BottomToTop);
                    // Second full pass over every opening, so newly added openings are processed
                    // twice; the cancel result of this call is not used.
                    UpdateOpenings(frameManager.FrameHost,
                        doc,
                        frame.FrameOpenings,
                        frameManager.FramingSymbols.VerticalStudSymbol.Symbol,
                        frameManager.FrameHostLevel,
                        frame,
                        updater,
                        frameManager.FrameHostProfile,
                        updater._frameManager);
                    
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Recomputes the opening's info against the frame host profile while keeping the opening's
        /// own profile. For joined openings flagged UpdateOpeningByWallLink it also looks up the
        /// link settings of the wall type for the frame's main layer and reapplies the matching
        /// configuration to every single opening in the join; any failure in that second part is
        /// ignored.
        /// </summary>
        public static void RefreshOpeningInfo(FrameOpening fOpening, Document doc, TotalFrame totalWallFrame,
            WallFramingManager wallFramingMngr)
        {
            fOpening.UpdateInfo(doc, totalWallFrame, wallFramingMngr.FrameHostProfile,
                fOpening.OpeningInfo.ProfileOfOpening);
            if (fOpening.IsJoinedOpening() && fOpening.JoinedOpening.UpdateOpeningByWallLink)
            {
                try
                {
                    var hostTypeLinkAttribute =
                        HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(
                            MideLia.ElementUtils.HostObjectUtilities.GetHostObjectType(
                                wallFramingMngr.FrameHost.ParentHost), null);//refresh links only for joined openings 
                    // A null result means the main layer has no entry in the link settings, and
                    // then nothing is reapplied.
                    var mainLayer = hostTypeLinkAttribute.FindInConfig(doc, totalWallFrame.LayerInfo.MainLayer);
                    if (mainLayer != null)
                    {

                        var wpRepo = WallPlusConfigRepository.GetConfigurationsRepository();
                        // A null configuration for the layer also skips the reapply step.
                        var cnfg = wpRepo.GetConfiguration(mainLayer);

                        if (cnfg != null)
                        {
                            cnfg.IsAllTypesValid(doc,GLOBAL_SETTINGS.GlobalBeamsCache,GLOBAL_SETTINGS.GlobalDetailsStatic );
                            // Settings are applied to each single opening of the join separately,
                            // with the last argument false.
                            foreach (FrameOpening fo in fOpening.GetSingleFrameOpenings())
                            {
                                FrameDefaultUtilities.ApplySettingsToOpening(fo, wallFramingMngr.FrameHost,
                                    totalWallFrame,
                                    cnfg, false);
                            }
                        }
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Top cripples are allowed when the opening has a valid top or a header frame exists; the
        /// non-short-circuit | evaluates both sides but gives the same result as ||. Example:
        /// IsTopValid false and headerFrameExists true gives true.
        /// </summary>
        public static bool IsTopCripplesAllowed(FrameOpening fOpening, bool headerFrameExists)
        {
            return fOpening.OpeningInfo.IsTopValid | headerFrameExists;
        }

        /// <summary>
        /// Same rule for the bottom: a valid bottom or an existing sill frame allows bottom
        /// cripples and, in CreateUpdate, bottom trimmers.
        /// </summary>
        public static bool IsBottomCripplesAllowed(FrameOpening fOpening, bool sillFrameExists)
        {
            return fOpening.OpeningInfo.IsBottomValid | sillFrameExists;
        }


        /// <summary>
        /// Creates or updates the cripples of one opening. Top cripples are always passed to their
        /// updater, which gets headerFrameExists and decides itself; bottom cripples are built only
        /// when IsBottomCripplesAllowed is true and are deleted otherwise. Afterwards each cripple
        /// ridge beam of the header and sill frames is checked against the protection boxes, and
        /// other members of any box it intersects are deleted.
        /// </summary>
        private static void CreateUpdateCripples(WallFramingManager frameManager, FramingHost frameHost,
            Document doc, FrameOpening fOpening,
            FamilySymbol bottomCrippleSymbol, TotalFrame frame, IProfileIntersectionProvider intersectManager,
            bool headerFrameExists, bool sillFrameExists, FamilySymbol topCripleSymbol)
        {
            //TOP CRIPPLES
            ITopCrippleUpdater topCrippleUpdater = TopCrippleUpdaterFactory.Create(frameManager, fOpening, intersectManager,
                topCripleSymbol, new SharedSegmentAndHeader(fOpening, doc, frame), fOpening.TopCrippleStudsManager,
                fOpening.OpeningInfo.OpeningUID, fOpening.GetTopOffset(true),
                frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value, _verticalSegmenstForCripples);

            topCrippleUpdater
                .CreateUpdateTopCripples(headerFrameExists);

            // A cancel after the top cripples skips the bottom cripples and the ridge cleanup
            // below.
            if (Progress.IsShown)
                if (Progress.WasTerminatedByUser)
                {
                    return;
                }

            //BOTTOM CRIPPLES
            if (IsBottomCripplesAllowed(fOpening, sillFrameExists))
            {
                // Stays null unless the bottom cripple manager asks for the trimmer family; then
                // it is the first item type of the left custom bottom trimmer, or null when any
                // link in that chain is missing.
                SerializedTypeByDepth customTypeOfJoinedTrimmers = null;
                if (fOpening?.BottomCrippleStudsManager?.UseTrimmerFamilyForTopCripples == true)
                {
                    customTypeOfJoinedTrimmers = fOpening?.OpeningSettings?.CustomBottomTrimmerType?.Left?.Definition
                        ?.Items
                        ?.FirstOrDefault()?.TypeDefinition;
                }

                IBottomCrippleUpdater bottomCrippleUpdater = BottomCrippleUpdaterFactory.Create(frameManager, fOpening,
                    intersectManager,
                    new SharedSegmentAndSill(fOpening, doc, frame.CommonWallFrameInfo.FrameV,
                        frame.GetCurrentLayerWidth()), fOpening?.BottomCrippleStudsManager,
                    fOpening.OpeningInfo.OpeningUID, fOpening.GetBottomOffset(true),
                    frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value, _verticalSegmenstForCripples, customTypeOfJoinedTrimmers);

                bottomCrippleUpdater.CreateUpdateBottomCrippleStuds(headerFrameExists);
            }
            else
            {
                // When bottom cripples are not allowed, any that exist from an earlier update are
                // removed.
                FrameDeleter.Delete(fOpening.BottomCrippleStudsManager, doc);
            }

            try
            {
                // Boxes are computed once for this opening and shared by the header and sill
                // loops.
                var boxes = LimiitingFrameBoxesUtils.GetProtectionBoxesCantAddCripples(frame, frameHost);

                // For each header-frame ridge beam, every member of each intersecting box is
                // deleted unless its id equals the beam's own id. Example: box members A, B and R
                // with ridge beam R intersecting deletes A and B and keeps R.
                foreach (var beam in fOpening.HeaderFrame.GetTopCrippleRidgeBeams(doc))
                {


                    var box = boxes.FindAll(protectionBox => { return protectionBox.IsIntersecting(beam); });
                    if (box.Any())
                        foreach (var b in box)
                        {
                            foreach (var orientedCripple in b.members)
                            {
                                if (orientedCripple.ElemenUid != beam.UniqueId)
                                {
                                    DocumentUtils.DeleteElement(frameHost.Document,orientedCripple.ElemenUid);
                                }
                            }
                        }
                }
                // Same cleanup for the sill frame's ridge beams; an exception in the header loop
                // skips this loop as well, since both share one try block.
                foreach (var beam in fOpening.SillFrame.GetTopCrippleRidgeBeams(doc))
                {


                    var box = boxes.FindAll(protectionBox => { return protectionBox.IsIntersecting(beam); });
                    if (box.Any())
                        foreach (var b in box)
                        {
                            foreach (var orientedCripple in b.members)
                            {
                                if (orientedCripple.ElemenUid != beam.UniqueId)
                                {
                                    DocumentUtils.DeleteElement(frameHost.Document, orientedCripple.ElemenUid);
                                }
                            }
                        }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Returns fs unless a top cripple manager exists and either it asks for the trimmer family
        /// or the caller sets tryToPrioritizeTrimmerFamily. In that case the result is the first
        /// symbol of the left custom top trimmer type for the given layer width, and it is null
        /// rather than fs when any part of that chain is null. With no manager the prioritize flag
        /// has no effect.
        /// </summary>
        public static FamilySymbol GetTopCrippleSymbol(FrameOpening fOpening, FamilySymbol fs, Document doc, double currentLayerWidth, bool tryToPrioritizeTrimmerFamily = false)
        {
            FamilySymbol toReturn = fs;
            if (fOpening.TopCrippleStudsManager != null)
            {
                if (fOpening.TopCrippleStudsManager.UseTrimmerFamilyForTopCripples | tryToPrioritizeTrimmerFamily)
                {
                    toReturn = fOpening?.OpeningSettings?.CustomTopTrimmerType?.Left?.Definition?
                        .GetFirstSymbol(doc, currentLayerWidth);
                }
            }

            return toReturn;
        }
        /// <summary>
        /// Bottom counterpart of GetTopCrippleSymbol: same rule, read from
        /// BottomCrippleStudsManager and the left custom bottom trimmer type, with the same null
        /// result when the chain is incomplete.
        /// </summary>
        public static FamilySymbol GetBottomCrippleSymbol(FrameOpening fOpening, FamilySymbol fs, Document doc, double currentLayerWidth, bool tryToPrioritizeTrimmerFamily = false)
        {
            FamilySymbol toReturn = fs;
            if (fOpening.BottomCrippleStudsManager != null)
            {
                if (fOpening.BottomCrippleStudsManager.UseTrimmerFamilyForTopCripples | tryToPrioritizeTrimmerFamily)
                {
                    toReturn = fOpening?.OpeningSettings?.CustomBottomTrimmerType?.Left?.Definition?
                        .GetFirstSymbol(doc, currentLayerWidth);
                }
            }

            return toReturn;
        }
        /// <summary>
        /// Builds the stud segments that cripples align to: the side segments are recalculated, the
        /// stud calculator supplies left and right groups, and their segments are merged and sorted
        /// with a comparer built from the frame's start-to-end direction.
        /// </summary>
        public static List<VerticalFrameSegment> GetVerticalSegments(Document doc, TotalFrame totalWallFrame, WallFramingManager frameManager)
        {
            totalWallFrame.RecalculateDGR1(doc, totalWallFrame.SideSegments, frameManager.FrameHostProfile,
                totalWallFrame);
            VerticalFrameSegmentGroup baseVerticalSegmentGroupLeft, baseVerticalSegmentGroupRight;

            StudsCalculatorFactory.Create(frameManager).GetLeftRightStudGroups(
                out baseVerticalSegmentGroupLeft, out baseVerticalSegmentGroupRight);
            // Left group segments are added before right ones, but the sort below sets the final
            // order.
            List<VerticalFrameSegment> verticalSegments = new List<VerticalFrameSegment>();
            verticalSegments.AddRange(baseVerticalSegmentGroupLeft.Segments);
            verticalSegments.AddRange(baseVerticalSegmentGroupRight.Segments);
            var cmp = new VerticalFrameSegmentByDirectionComparer(totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ(), doc);
            verticalSegments.Sort(cmp);


            return verticalSegments;
        }
        /// <summary>
        /// One full pass over the given openings. It returns true only when the user cancelled, and
        /// false when the list is empty or the pass finished. isCreateFramePhase skips the header
        /// and sill extension and allows PostOpeningsUpdate to recompute cripple segments and redo
        /// the vertical phase.
        /// </summary>
        public static bool UpdateOpenings(FramingHost frameHost, Document doc,
            List<FrameOpening> frameOpenings, FamilySymbol fs,
            Level l, TotalFrame frame, FramingUpdater updater, HostObjectProfileInLayer wallsProfile, WallFramingManager frameManager,  bool isCreateFramePhase = false)
        {
            if (frameOpenings.Any())
            {
                //this is only Overlaying manager for connection point beween cripple and king 
                OverlayManagerSingelton = new OpeningOverlayManager(frame, doc);
                // Intersection checks stay off while horizontal elements are built and are
                // switched on for the vertical phase.
                OverlayManagerSingelton.Intersector.CheckIntersections = false;
                OverlayManagerSingelton.FrameProfileWithOffsetsPolygon = Bounding.FramePolygon.GetFramePolygon(updater);
                // Stud segments are computed only when at least one opening is not joined; an
                // exception leaves the field at its previous value.
                if (frameOpenings.Any(x => !x.IsJoinedOpening()))
                {
                    try
                    {
                        _verticalSegmenstForCripples = frame.CommonWallFrameInfo.ToolsSettings
                            .AutoAllignCripplesWithStuds.Value
                            ? GetVerticalSegments(doc, frame, frameManager)
                            : null;
                    }
                    catch
                    {

                    }
                }


                // Header and sill extension runs only when updating an existing frame, not during
                // frame creation.
                if (!isCreateFramePhase)
                {
                    var extendedOpeningCollection =
                        new ExtendOpeningUtils(frameManager.Frame, frameManager.FrameHostProfile.ProfilePlane,
                            frameOpenings, frameManager.FrameHost, updater).ExtendHeaderSillIfNeeded();
                }

                // The same provider instance is used for every opening and both phases of this
                // pass, including the vertical phase that PostOpeningsUpdate may rerun.
                ProfileIntersectionProvider intersectManager =
                    new ProfileIntersectionProvider(frameManager.FrameHostProfile.Profile,
                        frameManager.DatumPlane
                    ); //to avoid inaccuracies it is better to have profile intersect manager for the whole update cycle
                // Every opening is added to this manager with its symbols, and its
                // PostOpeningsUpdate runs once after all kings and trimmers exist.
                var allOpeningsSideCutOutManager = new FramesCutOutOpeningManager(frame, frameManager.FrameHost, doc,
                    intersectManager, fs);
                //sing this dictionary in order to create kings and trimmers for joined opening after frames are created
                //should be null because for non joined opening we create frames ,after that we create kings for all opening including joined
                //if they are not null then joined are aleardy created in the begining
                var joinedOpeningUidToJoinedOpeningUpdaterMap = new Dictionary<string, JoinedOpeningUpdater>();

                // OrderByDescending is stable, so openings of equal width keep their list order.
                foreach (var fOpening in frameOpenings
                             .OrderByDescending(x => x.OpeningInfo.Width)) //we should start from the biggest opening
                {
                    //we recreate studs symbols we need for all horizontal and vertical elements
                    var symbols = new OpeningSymbols(doc, fOpening.OpeningSettings, fs,
                        frameManager.FrameHostProfile.GetCurrentLayerWidth());

                    allOpeningsSideCutOutManager.Add(fOpening, symbols);
                    // Reset for each opening before its elements are created.
                    _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();


                    if (!fOpening.IsJoinedOpening())
                    {
                        // Side cut-out openings with a profile are extended to the frame end
                        // before their elements are built.
                        if (fOpening.OpeningInfo.HasProfileAndIsSideCutOutOpening(
                                SideCutOutOpeningManager.IncludeTopBottomSideCutOpenings))
                        {
                            new ExtendSideCutOutOpeningToFrameEndService(frameManager).ExtendIfNeeded(fOpening);
                        }

                        // A wide, low opening keeps only its cripples: width must exceed height
                        // times the global ratio, neither may be zero, it must not be a standard
                        // Revit opening, and the frame must use the default configuration type.
                        // Example: if the ratio were 3, width 9 and height 2 qualify because 9 >
                        // 6, while width 5 does not.
                        if (fOpening.OpeningInfo.Width > fOpening.OpeningInfo.Height *
                            GLOBAL_SETTINGS.ThinLongOpeningWithOnlyCrriplesWidthToHeightRatio &&
                            !DoubleUtilities.IsDoublesEqual(fOpening.OpeningInfo.Width, 0) &&
                            !DoubleUtilities.IsDoublesEqual(fOpening.OpeningInfo.Height, 0) &&
                            !fOpening.IsStandartRevitOpening(doc) &&
                            TotalFrameExtensionMethods.GetConfigurationType(frame) == default)
                        {
                            FrameOpeningSettingsApplyer.ClearOpeningElementsExceptCripples(fOpening, doc, frame);
                        }

                        // Horizontal phase for a single opening: headers and sills are built,
                        // kings are not.
                        CreateUpdateOpening(frameHost, doc, fOpening, fs, l, frame, wallsProfile, frameManager,
                            intersectManager, symbols, true, false);
                    }

                    // A joined opening gets one updater, stored by its join uid, and only its
                    // horizontal elements are built here; the vertical phase reuses the same
                    // updater.
                    if (fOpening.IsJoinedOpening())
                    {
                        var jou = new JoinedOpeningUpdater(frameHost, l, frame, wallsProfile.GetCurrentLayerWidth(),
                            intersectManager, frameHost.Fv, fs, frameManager);
                        joinedOpeningUidToJoinedOpeningUpdaterMap.Add(fOpening.JoinedOpening.OpeningUid, jou);
                        jou.CreateUpdate(fOpening.JoinedOpening, symbols, OpeningUpdateMode.OnlyHorizontalElements);
                    }

                    // A cancel here skips the remaining openings, the vertical phase and the post
                    // step, and returns true.
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                        {
                            return true;
                        }
                }

                // Regenerated so the vertical phase reads the geometry of the headers and sills
                // just created.
                DocumentRefreshUtils.RegenerateDocument(doc);
                // Vertical phase over the openings in list order rather than width order; true
                // means the user cancelled.
                if (CreateUpdateVerticalOpeningElements(frameHost, doc, frameOpenings, fs, l, frame, wallsProfile,
                        frameManager,
                        intersectManager, joinedOpeningUidToJoinedOpeningUpdaterMap))
                {
                    return true;
                }

                // The lambda reruns the whole vertical phase with the same provider and updater
                // map; PostOpeningsUpdate invokes it only in the create phase, and its cancel
                // result is lost.
                if (PostOpeningsUpdate(doc, frameOpenings, allOpeningsSideCutOutManager, frame, frameManager,
                        isCreateFramePhase, () =>
                        {
                            CreateUpdateVerticalOpeningElements(frameHost, doc, frameOpenings, fs, l, frame,
                                wallsProfile, frameManager, intersectManager,
                                joinedOpeningUidToJoinedOpeningUpdaterMap);
                        }))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds trimmers, kings and cripples for every opening, with headers switched off, after
        /// turning on intersection checks. Non-joined openings go through CreateUpdateOpening with
        /// new symbols; joined openings reuse the updater stored during the horizontal phase.
        /// Returns true when the user cancelled, leaving later openings untouched.
        /// </summary>
        private static bool CreateUpdateVerticalOpeningElements(FramingHost frameHost, Document doc,
            List<FrameOpening> frameOpenings, FamilySymbol fs,
            Level l, TotalFrame frame, HostObjectProfileInLayer wallsProfile, WallFramingManager frameManager,
            ProfileIntersectionProvider intersectManager,
            Dictionary<string, JoinedOpeningUpdater> joinedOpeningUidToJoinedOpeningUpdaterMap)
        {
            // Checks stay enabled for the rest of the pass, including any rerun from
            // PostOpeningsUpdate.
            OverlayManagerSingelton.Intersector.CheckIntersections = true;
            OverlayManagerSingelton.Intersector.Init();
            foreach (var fOpening in frameOpenings)
            {
                _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();

                if (!fOpening.IsJoinedOpening())
                {
                    CreateUpdateOpening(frameHost, doc, fOpening, fs, l, frame, wallsProfile, frameManager,
                        intersectManager, new OpeningSymbols(doc, fOpening.OpeningSettings, fs,
                            frameManager.FrameHostProfile.GetCurrentLayerWidth()), false, true);
                }

                if (fOpening.IsJoinedOpening())
                {
                    // The indexer throws KeyNotFoundException when the horizontal phase stored no
                    // updater for this join uid.
                    var jou = joinedOpeningUidToJoinedOpeningUpdaterMap[fOpening.JoinedOpening.OpeningUid];
                    jou.CreateUpdate(fOpening.JoinedOpening,
                        new OpeningSymbols(doc, fOpening.OpeningSettings, fs,
                            frameManager.FrameHostProfile.GetCurrentLayerWidth()),
                        OpeningUpdateMode.OnlyVerticalElements);
                }

                if (Progress.IsShown)
                    if (Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
            }

            return false;
        }

        /// <summary>
        /// Final step of a pass. In the create phase with kings-dependant stud alignment it
        /// recomputes stud segments and reruns the vertical phase. It then regenerates the
        /// document, registers every king and trimmer with the overlay manager, finishes side
        /// cut-outs, marks overlapping kings, deletes duplicate support headers and numbers the
        /// opening elements. Returns true only on cancel during registration.
        /// </summary>
        private static bool PostOpeningsUpdate(Document doc, List<FrameOpening> frameOpenings,
            FramesCutOutOpeningManager allOpeningsSideCutOutManager, TotalFrame frame,
            WallFramingManager frameManager, bool isCreateFramePhase, Action reupdateCripples)
        {
            // Recomputing segments here lets cripples align with studs whose placement depends on
            // kings created in the first vertical phase; joined-only lists skip it.
            if (isCreateFramePhase && frameOpenings.Any(x => !x.IsJoinedOpening()))
            {
                if (frame.CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds.Value &&
                    BetweenOpeningsStudAlignmentTypeExtensions.IsKingsDependant(
                        ToolSettings.GetConfig().StudsBetweenOpeningOptions.AlignmentType))
                {
                    _verticalSegmenstForCripples = GetVerticalSegments(doc, frame, frameManager);
                    reupdateCripples?.Invoke();
                }
            }


            // Regenerated so the king and trimmer beams read below reflect the latest changes.
            DocumentRefreshUtils.RegenerateDocument(doc);

            foreach (var o in frameOpenings)
            {
                // Members of a joined opening are registered under the join uid, so all of them
                // share one id in the overlay manager.
                var openingUid = o.OpeningInfo.OpeningUID;
                if (o.IsJoinedOpening())
                {
                    openingUid = o.JoinedOpening.OpeningUid;
                }

                if (o.KingStudsManager != null)
                {
                    foreach (FamilyInstance kingBeam in o.GetKingBeams(doc))
                    {
                        OverlayManagerSingelton.AddKing(kingBeam, StudType.KingStud, openingUid);
                    }
                }

                if (o.TrimmerStudsManager != null)
                {
                    foreach (FamilyInstance trimmer in o.GetTrimerBeams(doc))
                    {
                        OverlayManagerSingelton.AddKing(trimmer, StudType.TrimmerStud, openingUid);
                    }
                }

                if (Progress.IsShown)
                    if (Progress.WasTerminatedByUser)
                    {
                        return true;
                    }
            }

            // Side cut-out post work and king overlap marking run only after every opening's kings
            // and trimmers have been registered.
            allOpeningsSideCutOutManager.PostOpeningsUpdate();
            OverlayManagerSingelton.MarkOutIntersectingKings();

            try
            {
                // Each support header beam is paired with its location curve once, so curves are
                // not re-read in the nested loop.
                var ridgesToDelte = frame.GetBeams(doc, new List<StudType>()
                {
                    StudType.TopSupportHeaderStud
                }).Select(x => new
                    { Beam = x, LocationCurve = x.GetLocationCurveCurve() }).ToList();
                // Each entry from the last down to index 1 is compared with all earlier entries;
                // on a match within 0.0001 it is deleted and the inner loop stops, so the earliest
                // of equal curves survives. Example: curves A, B, A2 with A2 equal to A: i=2
                // matches b=0 and deletes A2, i=1 finds no match, leaving A and B.
                for (int i = ridgesToDelte.Count - 1; i > 0; i--)
                {
                    for (int b = i - 1; b >= 0; b--)
                    {
                        if (CurveUtils.IsCurvesEqual(ridgesToDelte[i].LocationCurve,
                                ridgesToDelte[b].LocationCurve, 0.0001))
                        {
                            DocumentUtils.DeleteElement(doc, ridgesToDelte[i].Beam);
                            break;
                        }
                    }
                }
            }
            catch
            { }
            // Numbering runs last, after all deletions, for every opening in the list.
            frameOpenings.ForEach(fOpening =>
                new MostInsideOpeningElementsNumbering(fOpening, doc).Number());

            return false;
        }

        /// <summary>
        /// Wraps CreateUpdate for one opening with cancel checks and a per-call deleted-elements
        /// manager. When kings are built it also sets start and end data and, if the manager
        /// reports fixed horizontal elements and the left custom trimmer type has
        /// ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints, rebuilds the trimmers and
        /// sets their data again. Every exception is ignored.
        /// </summary>
        private static void CreateUpdateOpening(FramingHost frameHost, Document doc, FrameOpening fOpening, FamilySymbol fs,
            Level l, TotalFrame frame, HostObjectProfileInLayer wallsProfile, WallFramingManager frameManager,
            ProfileIntersectionProvider intersectManager, OpeningSymbols openingSymbols, bool createHeaders = true,    bool createKings = true)
        {
            try
            {
                var coreLayerWidth = wallsProfile.GetCurrentLayerWidth();

                if (Progress.IsShown)
                    if (Progress.WasTerminatedByUser)
                    {
                        return;
                    }

                // The same manager is handed to KingUpdater inside CreateUpdate and then asked to
                // fix horizontal elements below, so it must outlive that call.
                var deletedElementsManager = DeletedVerticalOpeningElementsManagerFactory.Create(frameManager, fOpening);
                CreateUpdate(frameHost, doc, fOpening, fs, l, frame, coreLayerWidth, intersectManager, openingSymbols, frameManager, deletedElementsManager, createHeaders, createKings);


                if (Progress.IsShown)
                    if (Progress.WasTerminatedByUser)
                    {
                        return;
                    }


                if (createKings)
                {
                    // Built with a null second argument and used for the opening and, after
                    // trimmers are rebuilt, for its trimmers.
                    var startEndDataSetter = new StartEndDataSetter(frame, null);
                    startEndDataSetter.SetStartEndData(fOpening, frameHost.Document);
                    bool horizontalElementsFixed = false;
                    try
                    {
                        // True only when the manager changed horizontal elements; trimmers are
                        // rebuilt only in that case.
                        horizontalElementsFixed = deletedElementsManager.FixHorizontalElements();
                        bool recreateTrimmers = horizontalElementsFixed &&
                                                (fOpening.OpeningSettings.CustomTrimmerType.CustomTypeLeft
                                                     .ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints ||
                                                 fOpening.OpeningSettings.CustomTrimmerType.CustomTypeLeft
                                                     .ConnectToTopPlateIfTrimmerToSupportHeaderJoinsWithEndPoints);
                        if (recreateTrimmers)
                        {
                            // Trimmers are rebuilt after kings exist, then their start and end
                            // data are set separately because SetStartEndData ran before the
                            // rebuild.
                            new TrimmerUpdater(frameManager, frameHost, frame, l, intersectManager)
                                .CreateUpdateTrimmerStuds(fOpening);
                            startEndDataSetter.SetForTrimmers(fOpening, doc);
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
        }

        /// <summary>
        /// Core builder for one opening. Header and sill frame existence are computed once, and
        /// SlopedSillHeaderManager PreUpdate runs before any change while PostUpdate sits in a
        /// finally block, so it also runs on cancel returns and exceptions. With createHeaders it
        /// builds or deletes the support header, header, header frame, sill and sill frame, then
        /// regenerates; with createKings it builds trimmers, kings, bottom and top trimmers and
        /// finally cripples.
        /// </summary>
        private static void CreateUpdate(FramingHost frameHost, Document doc, FrameOpening fOpening, FamilySymbol fs,
            Level l, TotalFrame frame, double coreLayerWidth, IProfileIntersectionProvider intersectManager,
            OpeningSymbols openingSymbols,
            WallFramingManager frameManager, IDeletedVerticalOpeningElementsManager deletedElementManager,
            bool createHeaders = true, bool createKings = true)
        {
            var headerFrameExists = FrameOpeningUtils.DoesHeaderFrameExists(fOpening, frame.CommonWallFrameInfo.FrameV);
            var sillFrameExists = FrameOpeningUtils.DoesSillFrameExists(fOpening, frame.CommonWallFrameInfo.FrameV);

            //IMPORTANT: SINCE MANY TIME A UPDATE WE NEW FRAME BEANS IS BEING CREATED(INSTEAD OF BEING UPDATED)
            //IT IS NEW KEEP BRACED,VERTICAL SLOPE AND RISE OFF , FOR THIS PORPUSE SlopedSillHeaderManager class is created 
            SlopedSillHeaderManager headerChanges = new SlopedSillHeaderManager(sillFrameExists, headerFrameExists, fOpening);
            // Must run before any header or sill beam is touched, and is paired with PostUpdate in
            // the finally block.
            headerChanges.PreUpdate();
            try
            {
                if (createHeaders)
                {
                    // A valid top gets a support header whose position is calculated from the top
                    // segment line before it is created; the regular header is then built or
                    // removed depending on SlopedSillHeaderManager.
                    if (fOpening.OpeningInfo.IsTopValid)
                    {
                        try
                        {
                            // The top segment curve is cast with as, so a non-line curve is passed
                            // on as null.
                            TopSupportHeaderManager topSupportRidgeManager = new TopSupportHeaderManager(
                                frameManager,
                                fOpening.OpeningInfo.IsTopValid, fOpening.OpeningHeader.TopSegment.ProfileCurve.GetCurve() as Line);
                            topSupportRidgeManager.CalaculateHeaderPosition(new SharedSegmentAndHeaderSimple
                                (new SharedSegmentAndHeader(fOpening, doc, frame), doc, frame.CommonWallFrameInfo.FrameV,
                                    frame.GetCurrentLayerWidth()));
                            var headerUpdater =
                                new CustomHeaderFramer(frameManager, StudType.TopSupportHeaderStud);
                            headerUpdater.CreateUpdateOpeningHeader(fOpening,
                                new SharedSegmentAndHeaderSimple(
                                    new SharedSegmentAndHeader(fOpening, doc, frame), doc,
                                    frame.CommonWallFrameInfo.FrameV, frame.GetCurrentLayerWidth()),
                                new OffsetInfo());

                            //creates bakced headers
                            if (!headerChanges.IsHeaderChagesAllowed())
                            {
                                // A second framer with the regular header stud type builds the
                                // header using offsets recalculated for the opening.
                                headerUpdater =
                                    new CustomHeaderFramer(frameManager, StudType.HeaderStud);
                                headerUpdater.CreateUpdateOpeningHeader(fOpening,
                                    new SharedSegmentAndHeader(fOpening, doc, frame),
                                    fOpening.GetOffsetInfoWithRecalculations());
                            }
                            else
                            {
                                // When header changes are allowed, every header beam is deleted
                                // and the top segment gets a new beams manager built from null.
                                DocumentUtils.DeleteElements(
                                    fOpening.OpeningHeader.GetAllBeams(doc, true), doc);
                                fOpening.OpeningHeader.TopSegment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(null);
                            }
                        }
                        catch
                        {
                            // ignored
                        }
                    }
                    else
                    {
                        // Without a valid top, both the header and the support header are removed.
                        FrameDeleter.Delete(fOpening.OpeningHeader, doc);
                        FrameDeleter.Delete(fOpening.TopSupportHeader, doc);
                    }

                    // A cancel here returns before any header frame or sill work; the finally
                    // block still runs PostUpdate.
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                        {
                            return;
                        }

                    // Header frames get a ridge block: a custom connection named "Ridge" with one
                    // standard item at ExternalSide1, count 1, typed with the top cripple symbol.
                    // If building it throws, ridge stays null and is passed on as null.
                    if (headerFrameExists)
                    {
                        //because studs are created in the same point that a header , and exactly on the top side of header
                        //complexHeaderUpdater is created,it is some offsetter
                        ComplexHeaderUpdater complexHeaderUpdater =
                            new ComplexHeaderUpdater(fOpening, frameManager);

                        // May be the custom top trimmer type instead of fs, and may be null, as
                        // GetTopCrippleSymbol describes.
                        var symbol = GetTopCrippleSymbol(fOpening, fs, doc, frame.GetCurrentLayerWidth());
                        RidgeBlock ridge = null;
                        try
                        {
                            CustomConnectionBase customRidge =
                                new Joins.CustomFramingJoins.Model.CustomConnectionBase();
                            customRidge.Definition.ConfigurationName = "Ridge";
                            var ridgeItem = MigrateTJoinsToCustom.CreateStandard();
                            ridgeItem.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                            ridgeItem.JoinItemDefinition.Count = 1;
                            ridgeItem.TypeDefinition = new SerializedTypeByDepth(symbol);
                            customRidge.Definition.Items.Add(ridgeItem);
                            ridge = new RidgeBlock() { Block = customRidge };
                        }
                        catch
                        {
                            // ignored
                        }

                        // The header frame profile is formed first, then cripple ridges are built
                        // against it using the pass-wide overlay manager.
                        new HeaderFrameManager(frameManager, fOpening).FormHeaderFrameProfile(fOpening,
                            complexHeaderUpdater,
                            ridge);
                        CrippleRidgeUpdater crripleRidgeUpdater = new CrippleRidgeUpdater(frameManager, fOpening,
                            complexHeaderUpdater, OverlayManagerSingelton, symbol);
                        crripleRidgeUpdater.CreateUpdateCrippleRidges();
                    }
                    else if (fOpening.HeaderFrame != null)
                    {
                        // Without a header frame, every single header frame left from earlier
                        // updates is deleted.
                        foreach (var singleHeaderFrame in fOpening.HeaderFrame.GetSingleHeaderFrames())
                        {
                            FrameDeleter.Delete(singleHeaderFrame, doc);
                        }
                    }

                    // Sill handling mirrors the header: a valid bottom builds the sill unless sill
                    // changes are allowed, in which case its beams are deleted and its beams
                    // manager replaced; an invalid bottom deletes the sill.
                    if (fOpening.OpeningInfo.IsBottomValid)
                    {
                        if (!headerChanges.IsSillChagesAllowed())
                        {
                            var headerUpdater =
                                new CustomSillFramer(frameManager);
                            headerUpdater.CreateUpdateOpeningSill(fOpening,
                                fOpening.GetOffsetInfoWithRecalculations());
                        }
                        else
                        {
                            DocumentUtils.DeleteElements(
                                fOpening.OpeningSill.GetAllBeams(doc, true), doc);
                            fOpening.OpeningSill.BottomSegment.ProfileCurve.FramingBeamsMngr = new FramingBeamsManager(null);
                        }
                    }
                    else
                    {
                        FrameDeleter.Delete(fOpening.OpeningSill, doc);
                    }

                    // Sill frames get the same ridge block built from the bottom cripple symbol,
                    // which here is resolved with coreLayerWidth.
                    if (sillFrameExists)
                    {
                        ComplexSillUpdater complexSillUpdater =
                            new ComplexSillUpdater(fOpening, frameManager);
                        var symbol = GetBottomCrippleSymbol(fOpening, fs, doc, coreLayerWidth);
                        RidgeBlock ridge = null;
                        try
                        {
                            CustomConnectionBase customRidge =
                                new Joins.CustomFramingJoins.Model.CustomConnectionBase();
                            customRidge.Definition.ConfigurationName = "Ridge";
                            var ridgeItem = MigrateTJoinsToCustom.CreateStandard();
                            ridgeItem.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
                            ridgeItem.JoinItemDefinition.Count = 1;
                            ridgeItem.TypeDefinition = new SerializedTypeByDepth(symbol);
                            customRidge.Definition.Items.Add(ridgeItem);
                            ridge = new RidgeBlock() { Block = customRidge };
                        }
                        catch
                        {
                            // ignored
                        }

                        new SillFrameManager(frameManager, fOpening).FormHeaderFrameProfile(fOpening,
                            complexSillUpdater, ridge);

                        SillCrippleRidgeUpdater crippleRidgeUpdater = new SillCrippleRidgeUpdater(frameManager,
                            fOpening, complexSillUpdater, OverlayManagerSingelton, symbol);
                        crippleRidgeUpdater.CreateUpdateCrippleRidges();



                    }
                    else if (fOpening.SillFrame != null)
                    {
                        foreach (var singleHeaderFrame in fOpening.SillFrame.GetSingleHeaderFrames())
                        {
                            FrameDeleter.Delete(singleHeaderFrame, doc);
                        }
                    }

                    // Regenerated so trimmers and kings built next see the new horizontal
                    // elements.
                    DocumentRefreshUtils.RegenerateDocument(doc);
                }

                if (createKings)
                {
                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                        {
                            return;
                        }

                    // Trimmers are built before kings, and a cancel between them returns with
                    // trimmers only.
                    new TrimmerUpdater(frameManager, frameHost, frame, l, intersectManager)
                        .CreateUpdateTrimmerStuds(fOpening);

                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                        {
                            return;
                        }


                    // The deleted-elements manager from CreateUpdateOpening goes to the king
                    // updater.
                    new KingUpdater(frameHost, frame, fOpening, l, intersectManager,
                            frameManager, deletedElementManager)
                        .CreateUpdateKingStuds(fOpening);

                    if (Progress.IsShown)
                        if (Progress.WasTerminatedByUser)
                        {
                            return;
                        }

                    // Bottom trimmers follow the same rule as bottom cripples and are deleted when
                    // that rule fails.
                    if (IsBottomCripplesAllowed(fOpening, sillFrameExists))
                    {
                        BottomTrimmerUpdaterFactory.Create(frameManager, frameHost,
                                doc, frame, fOpening, l, intersectManager)
                            .Update();

                        if (Progress.IsShown)
                            if (Progress.WasTerminatedByUser)
                            {
                                return;
                            }
                    }
                    else
                    {
                        FrameDeleter.Delete(fOpening.BottomTrimmerStudsManager, doc);
                    }

                    // Top trimmers follow IsTopCripplesAllowed and are deleted otherwise.
                    if (IsTopCripplesAllowed(fOpening, headerFrameExists))
                    {
                        TopTrimmerUpdaterFactory.Create(frameManager, frameHost, doc, frame,
                                fOpening, l, intersectManager).Update();
                        if (Progress.IsShown)
                            if (Progress.WasTerminatedByUser)
                            {
                                return;
                            }
                    }
                    else
                    {
                        FrameDeleter.Delete(fOpening.TopTrimmerStudsManager, doc);
                    }

                   

                    // Cripples come last, with both symbols resolved now from the opening settings
                    // and coreLayerWidth.
                    CreateUpdateCripples(frameManager, frameHost, doc, fOpening,
                        GetBottomCrippleSymbol(fOpening, fs, doc, coreLayerWidth), frame, intersectManager,
                        headerFrameExists,
                        sillFrameExists,
                        GetTopCrippleSymbol(fOpening, fs, doc, coreLayerWidth)
                    );
                }
            }
            finally
            {
                // Runs even after an early return or exception in the try block.
                headerChanges.PostUpdate();
            }
        }
        /// <summary>
        /// Sets top slope and flange of a vertical element ending at a sill. When its framing beam
        /// has an end join, bracing sets the slope from the joined element; otherwise the top slope
        /// is reset and, with a sill, the flange offset and end parameters are taken from the
        /// lowest sill beam. Every exception is ignored.
        /// </summary>
        public static void  SetTopSlopeAndFlangeForBottomOpening(SharedSegmentAndSill openingSill, Element beam,
            FramingBeam fb, TotalFrame frame)
        {
            try
            {
                if (fb != null && fb.JoinstoOnEnd != null)
                {
                    BraceUpdater.SetBracingTopSlope(beam, fb.JoinstoOnEnd.Element as FamilyInstance,
                        frame);
                }
                else

                {
                    BeamCreator.SetTopSlope(beam, null, null, true, false, false, true);

                    if (openingSill != null)
                    {
                        // May be null; the setters below receive it as it is.
                        var mostBottom = openingSill.Sill.GetMostBottomSillBeam(beam.Document, true);
                 
                        // The offset is computed with 0 whether or not a sill beam exists, but is
                        // used only when one does.
                        openingSill.GetTopOffsetForBottomTrimmer(0, out var tofs);
                        if (mostBottom != null)
                        {
                            // Example: with a lowest sill beam and an offset of 0.1, the top
                            // flange becomes 0.1; with no sill beam it becomes 0.
                            BeamCreator.SetTopFlange(beam, tofs);
                        } else
                        {
                            BeamCreator.SetTopFlange(beam, 0);
                        }
                        // Each end parameter has its own try block, so one failing setter does not
                        // stop the others.
                        try
                        {
                            BeamCreator.SetEndTF(beam, mostBottom);
                        }
                        catch
                        { }
                        try
                        {
                            BeamCreator.SetEndOffset(beam, mostBottom);
                        }
                        catch
                        { }
                        try
                        {
                            BeamCreator.SetEndCutOffset(beam, mostBottom);
                        }
                        catch
                        { }
                        try
                        {
                            BeamCreator.SetEndExtension(beam, mostBottom);
                        }
                        catch
                        { }
                    }

                }
            }
            catch
            {
                //don't care
            }

           
        }
        /// <summary>
        /// Top counterpart: a start join lets bracing set the bottom slope; otherwise the bottom
        /// slope is reset and, when setFlanges is true, the bottom flange and start parameters come
        /// from the last header beam. With setFlanges false only the slope is reset. Every
        /// exception is ignored.
        /// </summary>
        public static void SetTopSlopeAndFlangeForTopOpening(SharedSegmentAndHeader openingHeader, Element beam,
            FramingBeam fb, TotalFrame frame, bool setFlanges = true)
        {
            try
            {
                if (fb?.JoinstoOnStart != null)
                {
                    BraceUpdater.SetBracingBottomSlope(beam, fb.JoinstoOnStart.Element as FamilyInstance,
                        frame);
                }
                else
                {
                    // openingHeader is used without a null check; a null header throws, and the
                    // outer catch ends the method before the slope is reset.
                    openingHeader.GetBottomOffsetForTopTrimmer(0, out var bof);
                    BeamCreator.SetBottomSlope(beam, null, null, true, false, false, true);
                    if (setFlanges)
                    {
                        // The last of all header beams, or null when the header has none.
                        var mostUp = openingHeader.Header.GetAllBeams(beam.Document, true).LastOrDefault();

                        BeamCreator.SetBottomFlange(beam, bof);
                        try
                        {
                            // Each start parameter has its own try block, matching the sill
                            // variant.
                            BeamCreator.SetStartTF(beam, mostUp);
                        }
                        catch
                        { }
                        try
                        {
                            BeamCreator.SetStartOffset(beam, mostUp);
                        }
                        catch
                        { }
                        try
                        {
                            BeamCreator.SetStartCutOffset(beam, mostUp);
                        }
                        catch
                        { }
                        try
                        {
                            BeamCreator.SetStartExtension(beam, mostUp);
                        }
                        catch
                        { }
                    }
                }

               

            }
            catch
            {
                //don't care
            }
        }
        /// <summary>
        /// Finds the lower end point of a vertical element under an opening. For sill type S0Y0X or
        /// an invalid bottom it intersects the sill frame, moves the end there and records the
        /// join. Then, for a sloped single-line sill or a sill not parallel to LeftToRight, it
        /// intersects upward with the overlay manager's elements, falling back to the opening's
        /// bottom curve when the sill has no beams. Returns the end and a flag read from the
        /// intersection data.
        /// </summary>
        public static InersectionResult GetEndIntersectionWithSillFrameIfNeeded(Document doc,
            FrameOpening fOpening, XYZ end,
            FrameVectorBase fv, FramingBeam framingBeam, SharedSegmentAndSill sill, string openingUid, TotalFrame frame)
        {
            // Stays false unless AdditionalData parses as a bool; bool.TryParse ignores case, so
            // "True" and "true" both give true.
            bool additionalDataFlag = false;
            if (fOpening != null)
                if (fOpening.OpeningSill.SillType == OpeningSillType.S0Y0X || !fOpening.OpeningInfo.IsBottomValid)
                    if (fOpening.SillFrame != null)
                    {
                        // The sill frame intersection is tried first; its point becomes the new
                        // end and its element the end join.
                        PointAndElement bs =
                            fOpening.SillFrame.GetIntersection(fOpening, fv, doc, end, false, frame);
                        if (bs != null)
                        {
                            end = bs.Point;
                            framingBeam.JoinstoOnEnd = bs;
                            if (bs.AdditionalData != null)
                            {
                                bool.TryParse(bs.AdditionalData.ToString(), out additionalDataFlag);
                            }
                        }
                    }

            //sill point may be changed by intersect method in the top if block
            bool isBottom = fOpening != null && fOpening.OpeningInfo.IsSillSlopedAndSingleLine(fv) ||
                            !VectorUtils.IsVectorsEqualAnySide(fv.LeftToRight, sill.Sill.BottomSegment.ProfileCurve.GetVector());
            if (isBottom)
            {
                // Uses the pass-wide intersector, so UpdateOpenings must have created
                // OverlayManagerSingelton first; a hit replaces both the end and the end join.
                var pointWithBeam = OverlayManagerSingelton.Intersector.IntersectWithElement(end, fv.BottomToTop,
                    fv.Normal, openingUid, StudType.BottomCripleStud, false, false, false, true, false, true);

                if (pointWithBeam != null)
                {
                    end = pointWithBeam.Point;
                    framingBeam.JoinstoOnEnd = pointWithBeam;
                }
                else if (!sill.Sill.GetAllBeams(doc, true).Any())
                {
                    if (fOpening != null)
                    {
                        // Intersecting an unbounded vertical line through the end with the
                        // opening's offset bottom curve gives the new end.
                        var bottomLine = fOpening.OpeningInfo.GetBottomCurveWithBothOpeningOffsets(fv, fOpening, true, true, true);
                        var verticalLine = LineUtils.NewLineUnbound(end, fv.BottomToTop);
                        var intresetuin2 = IntersectionUtils.GetCurvesIntersectionPoint(bottomLine, verticalLine);
                        if (intresetuin2 != null)
                        {
                            end = intresetuin2;
                            // The join is cleared because this end lies on the opening curve
                            // rather than on a beam.
                            framingBeam.JoinstoOnEnd = null;
                        }
                    }
                }
            }

            // When nothing intersects, the end passed in is returned unchanged with the flag
            // false.
            return new InersectionResult(end, additionalDataFlag);
        }

        /// <summary>
        ///     get differences between frame openings and wall openings, see which opening should be udpated , deleted or created
        /// </summary>
        /// <param name="wallOpenings"></param>
        /// <param name="currentFrameOpenings"></param>
        /// <param name="openingsToDelete"></param>
        /// <param name="openingsToAdd"></param>
        /// <param name="openingsToUpdate"></param>
        /// <param name="doc"></param>
        /// <param name="frameHost"></param>
        /// <param name="totalWallFrame"></param>
        /// <param name="profilePlane"></param>
        public static void GetOpeningChanges(List<FrameOpening> wallOpenings,
            List<FrameOpening> currentFrameOpenings,
            out List<FrameOpening> openingsToDelete,
            out List<FrameOpening> openingsToAdd,
            out List<FrameOpening> openingsToUpdate,
            Document doc,
            FramingHost frameHost,
            TotalFrame totalWallFrame,
            FrameDatumPlane profilePlane)
        {
            // Joined openings on the host list are recalculated first so the profiles copied below
            // are current. The out lists are created before the try block, so they are always
            // assigned; an exception inside leaves them partly filled.
            FrameOpeningUtils.RecalculateJoinedOpenings(wallOpenings, totalWallFrame, frameHost, profilePlane);
            openingsToDelete = new List<FrameOpening>();
            openingsToAdd = new List<FrameOpening>();
            openingsToUpdate = new List<FrameOpening>();
            try
            {
                foreach (var wallOpening in wallOpenings)
                {
                    // Null host entries are skipped and end up in no list.
                    if (wallOpening != null)
                    {
                        FrameOpening existingOpening = null;
                        try
                        {
                            // A throw from IsEqualOpenings leaves existingOpening null, so the
                            // host opening is treated as new.
                            existingOpening =
                                currentFrameOpenings.Find(x => x.IsEqualOpenings(wallOpening));
                        }
                        catch
                        {
                            // ignored
                        }

                        // The stored frame object, not the host object, goes into the update list,
                        // so whatever it already holds is kept and only the flags and profiles
                        // below are copied onto it.
                        if (existingOpening != null)
                        {
                            //you dont need update all of the info, you just have some flags which should be changed 
                            existingOpening.OpeningInfo.IsBottomValid = wallOpening.OpeningInfo.IsBottomValid;
                            existingOpening.OpeningInfo.IsTopValid = wallOpening.OpeningInfo.IsTopValid;
                            existingOpening.OpeningInfo.ProfileOfOpening = wallOpening.OpeningInfo.ProfileOfOpening;
                            existingOpening.OpeningInfo.ExtendeOutline = wallOpening.OpeningInfo.ExtendeOutline;
                            existingOpening.OpeningInfo.IsOpeningFromProfile = wallOpening.OpeningInfo.IsOpeningFromProfile;
                            if (existingOpening.IsJoinedOpening())
                            {
                                //some of the info neeeds to be refreshed
                                //1.profile is recalculated becaused it has been cacluated while the current main host profile is non calculated yet , when py revit api is able to recalculate it i can remove this code
                                try
                                {
                                    // Each member of the join takes the profile of the host member
                                    // with the same OpeningUID; if no host member matches, Find
                                    // returns null, the access throws and the remaining members
                                    // are left unchanged.
                                    for (int io = 0; io < existingOpening.JoinedOpening.OpeningsInJoin.Count; io++)
                                    {
                                        existingOpening.JoinedOpening.OpeningsInJoin[io].OpeningInfo.ProfileOfOpening =
                                            wallOpening.JoinedOpening.OpeningsInJoin
                                                .Find(x => x.OpeningInfo.OpeningUID ==  existingOpening.JoinedOpening.OpeningsInJoin[io].OpeningInfo.OpeningUID).OpeningInfo.ProfileOfOpening;
                                    }
                                }
                                catch
                                {
                                    // ignored
                                }
                            }

                            openingsToUpdate.Add(existingOpening);
                        }
                        else
                        {
                            openingsToAdd.Add(wallOpening);
                        }
                    }
                }

                // Second direction: any stored opening without a host match, including one whose
                // comparison throws, is marked for deletion.
                foreach (var frameOpening in currentFrameOpenings)
                {
                    FrameOpening wallOpening = null;
                    try
                    {
                        wallOpening =
                            wallOpenings.Find(x => x.IsEqualOpenings(frameOpening));
                    }
                    catch
                    {
                        // ignored
                    }

                    if (wallOpening == null)
                    {
                        openingsToDelete.Add(frameOpening);
                    }
                }
            }
            catch
            {
                // ignored
            }

         
        }


        /// <summary>
        /// Sets a beam's brace insert flags, its one-based row number and, optionally, its
        /// build-in-place flag. The guard holds for non-trimmers with rowCount above 0 and for
        /// trimmers with rowCount above 1; then row 0 gets Right and rows 1 and 2 get Left, while
        /// any other row, or a failed guard, gets None and both flags false.
        /// </summary>
        public static void SetSpacingType(int row, Element beam, int rowCount, int builInPlaceRowNumber, bool isTrimmer = false, bool applyBuildInPlace = false)
        {
            NoggingZeroSpacingType type = NoggingZeroSpacingType.None;
            // && binds tighter than ||. Example: a trimmer with rowCount 1 fails the guard, so row
            // 0 clears both flags; a trimmer with rowCount 2 at row 0 sets Right true and Left
            // false.
            bool guard = isTrimmer == false && rowCount > 0 || isTrimmer && rowCount > 1;
            if (guard)
            {
                if (row == 0)
                {
                    type = NoggingZeroSpacingType.Right;
                }

                if (row == 1)
                {
                    type = NoggingZeroSpacingType.Left;
                }

                if (row == 2)
                {
                    type = NoggingZeroSpacingType.Left;
                }
            }

            switch (type)
            {
                case NoggingZeroSpacingType.None:
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                    break;
                case NoggingZeroSpacingType.Left:
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, true);
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
                    break;
                case NoggingZeroSpacingType.Right:
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, true);
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
                    break;
                default:
                    break;
            }

            // Row numbers are stored one-based: row 0 is written as 1.
            BeamCreator.SetRowNumber(beam, row + 1);
            // Build-in-place is written only when applyBuildInPlace is true, and is true for the
            // row whose one-based number equals builInPlaceRowNumber. Example: row 1 with
            // builInPlaceRowNumber 2 gives true.
            if (applyBuildInPlace)
            {
                BeamCreator.SetBuildInPlace(beam, row + 1 == builInPlaceRowNumber);
            }
        }

        /// <summary>
        /// Replaced with a new empty list before each opening in both the horizontal and the
        /// vertical phase.
        /// </summary>
        public static List<VerticalFrameSegment> _topCripplesFroBottomCrippleAllign = new List<VerticalFrameSegment>();
    }
}
