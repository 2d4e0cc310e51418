/*
 * Runs interactive alignment commands for framed walls. Most public methods clear the selection,
 * prompt for a reference (a stud, any location-line element, a face or a pair of these) and then
 * for a stud or nogging inside a frame, and resolve that element's wall host and frames. They then
 * pass the host and the first frame to a FramingUpdater or a private helper that shifts framing to
 * match. Most commands stop with Cancelled when the frame's main layer is missing, after handing
 * the host to FrameActionUtils.FrameHostStructureChanged. Apart from SetFrameMaxSpacing, every
 * command catches all exceptions and falls through to its final return.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Actions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Horizontal;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Allign;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Align;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update;
using MideLia.Revit.FramingExtensions4D.Classes.Selection;
using MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters;
using MideLia.Revit.FramingExtensions4D.Classes.Selection.Filters.NonFrameElements;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

using MideLia.Geometry;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using Ac.ProgressBar;

using MideLia.ElementUtils;
using MideLia.ElementUtils.SelectionFilter;
using MideLia.Revit.Extentions.Utilities;
using MideLia.Utilities.GenericUtils;
using ArrayFromTopBottomUtils = MideLia.Revit.FramingExtensions4D.Classes.Mark.ArrayFromTopBottomUtils;

using System.Linq;
using System.Windows.Forms;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// General functionality to allign studs and other elements inside the frame
    /// </summary>
    public static class MultiHostAllignService
    {
        /// <summary>
        /// Aligns all studs to selected stud in frame
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public static Result AllignStudsBySelectedStud(UIDocument uiDoc)
        {
            // Stays Succeeded unless a later step returns Cancelled early; an exception in the try
            // block also ends with Succeeded, because the empty catch falls through to the return.
            var result = Result.Succeeded;
            try
            {
                // Prompts for one stud and returns its wall host and frames through the out
                // parameter; the check below treats a null stud, a null pair or no frames as
                // nothing to do.
                var stud = StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames wallWithFrame);
                // The selection is cleared before any update, so the command leaves nothing
                // selected whichever branch follows.
                SelectionUtils.ClearSelection(uiDoc);
                // Every step below uses only the first frame, so an empty Frames list means
                // nothing is aligned and the method returns Succeeded.
                if (stud != null && wallWithFrame != null && wallWithFrame.Frames != null && wallWithFrame.Frames.Count > 0)
                {
                    // When the first frame has no main layer, no studs are touched: the host goes
                    // to FrameHostStructureChanged and the command ends as Cancelled.
                    if (wallWithFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(wallWithFrame.FrameHost);
                        return Result.Cancelled;
                    }
                    // The selected stud is identified to the updater by its UniqueId rather than
                    // by the instance itself.
                    string studId = stud.UniqueId;
                    FramingUpdater framingUpdater = new FramingUpdater(wallWithFrame.FrameHost, wallWithFrame.Frames[0]);
                    // The updater receives the document, the host-and-frames pair, a null third
                    // argument and the stud id; a true return ends the command as Cancelled and
                    // skips the full update below.
                    bool updatedStudAlignment = framingUpdater.UpdateStudAlignmentBySelectedStud(uiDoc.Document, wallWithFrame, null, studId);
                    if (updatedStudAlignment)
                    {
                        return Result.Cancelled;
                    }
                    // When short updates are off, the first frame is regenerated by the updater
                    // that GetUpdaterForFrame returns for this host and frame, and a true return
                    // also ends as Cancelled; when they are on, only the alignment call above
                    // runs.
                    if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible &&
                        FramingUpdater.GetUpdaterForFrame(wallWithFrame.FrameHost, wallWithFrame.Frames[0]).UpdateFrame(wallWithFrame.Frames[0], true))
                    {
                        return Result.Cancelled;
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Aligns all studs to selected external elements
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public static Result AllignStudsByExternalStud(UIDocument uiDoc)
        {
            var result = Result.Succeeded;
            try
            {
                // Here the reference element is picked first and the frame stud second, so the
                // selection is cleared before the first prompt.
                SelectionUtils.ClearSelection(uiDoc);
                // OnlyFamilyInstance = false lets any element that passes
                // LocationLineSelectionFilter act as the reference, not just family instances.
                var element = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, new LocationLineSelectionFilter() { OnlyFamilyInstance = false },
                    FramingLocalizationUtils.GetString("messageSelectAnyToAllign"));
                if (element != null)
                {
                    // The second prompt resolves the frame stud and its wall host; the reference
                    // element is used only if this lookup also succeeds.
                    var stud = StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames wallWithFrame, Ac.Mui.Localization.GetString("messageSelectStudAllign"));
                    SelectionUtils.ClearSelection(uiDoc);
                    if (stud != null && wallWithFrame != null && wallWithFrame.Frames != null && wallWithFrame.Frames.Count > 0)
                    {
                        if (wallWithFrame.Frames[0].LayerInfo.MainLayer == null)
                        {
                            FrameActionUtils.FrameHostStructureChanged(wallWithFrame.FrameHost);
                            return Result.Cancelled;
                        }
                        FramingUpdater framingUpdater = new FramingUpdater(wallWithFrame.FrameHost, wallWithFrame.Frames[0]);
                        // The picked reference element is passed to the updater as is. The same
                        // true-means-Cancelled rule and optional full update follow as in
                        // AllignStudsBySelectedStud.
                        bool updatedStudAlignment = framingUpdater.UpdateStudAllignementByExternalStud(uiDoc.Document, wallWithFrame, null, element);
                        if (updatedStudAlignment)
                        {
                            return Result.Cancelled;
                        }
                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible && FramingUpdater.GetUpdaterForFrame(wallWithFrame.FrameHost, wallWithFrame.Frames[0]).UpdateFrame(wallWithFrame.Frames[0], true))
                        {
                            return Result.Cancelled;
                        }
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Aligns all studs to selected face
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public static Result AllignStudsByExternalFaceAndStudFace(UIDocument uiDoc)
        {
            var result = Result.Succeeded;
            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                // This value is overwritten with the frame's left-to-right axis before it is read.
                XYZ normOfBaseFace = XYZ.BasisY;
                //user select external face to allign by. We need norm from face to filter in step below
                var planarFilter = new PlanarFaceSelectionFilter(uiDoc.Document);
                Reference extFace = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, ObjectType.Face, planarFilter, FramingLocalizationUtils.GetString("globalMessageSelectFaceToAllignTo"));
                // GetFaceFromReference yields an object that exposes the face origin, normal and X
                // vector; only a non-null result continues.
                var faceAndTr = planarFilter.GetFaceFromReference(extFace);
                if (faceAndTr != null)
                {
                    Element externalElem = uiDoc.Document.GetElement(extFace);
                    //user select framing face to allign
                    var studFilter = new StudByFaceSelectionFilter(new PlanarFaceSelectionFilter(uiDoc.Document));
                    // The second face is picked through StudByFaceSelectionFilter, but both picked
                    // references are resolved into faces by the first planarFilter.
                    Reference faceReference = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, ObjectType.Face, studFilter, FramingLocalizationUtils.GetString("messageSelectFrameElementFace"));
                    if (faceReference != null)
                    {
                        FamilyInstance studToAllignToBeamFace = uiDoc.Document.GetElement(faceReference) as FamilyInstance;
                        var studFaceAndTr = planarFilter.GetFaceFromReference(faceReference);
                        //check if choosed faces are parallel
                        if (!studFaceAndTr.GetNormal().IsVectorsEqualAnySide(faceAndTr.GetNormal()))
                        {
                            // Opposite normals count as parallel. Faces whose normals do not match
                            // in either direction get a warning, and the command ends as
                            // Cancelled.
                            MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageSelectedElementsAreNotParallel"), MessageBoxIcon.Exclamation, true);
                            return Result.Cancelled;
                        }

                        // The frame is found from the instance that owns the picked stud face, so
                        // no extra stud prompt is needed.
                        WallAndFrames wallWithFrame = ExtractFrameRelatedDataFromElement.GetSingleWallAndFrameFromStud(studToAllignToBeamFace);
                        SelectionUtils.ClearSelection(uiDoc);
                        if (studToAllignToBeamFace != null)
                        {
                            if (wallWithFrame?.Frames != null && wallWithFrame.Frames.Count > 0)
                            {
                                if (wallWithFrame.Frames[0].LayerInfo.MainLayer == null)
                                {
                                    FrameActionUtils.FrameHostStructureChanged(wallWithFrame.FrameHost);
                                    return Result.Cancelled;
                                }
                                // The frame's left-to-right axis, not a face normal, gives the
                                // direction passed to the updater.
                                normOfBaseFace = wallWithFrame.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight;
                                //allign beams by external one
                                Line externalFaceLine = LineUtils.NewLineBound(faceAndTr.GetOrigin(), faceAndTr.GetOrigin() + (faceAndTr.GetXVector()) * 10);

                                XYZ norm = normOfBaseFace;
                                XYZ normAlt = normOfBaseFace;
                                // The vector from the stud face origin to the stud's
                                // location-curve start is tested against the left-to-right axis,
                                // and the axis is negated if the vector does not point that way.
                                // For example, with left-to-right (1,0,0) and the face on the
                                // stud's +X side, the vector points to -X, so norm becomes
                                // (-1,0,0).
                                if (!studFaceAndTr.GetOrigin().GetVector(studToAllignToBeamFace.GetLocationCurvesStartPoint()).IsVectorPointingToSide(normAlt))
                                {
                                    normAlt = norm.Negate();
                                }
                                norm = normAlt;//used to >match< frame left to right and studFaceAndTr.Norm

                                FramingUpdater framingUpdater = new FramingUpdater(wallWithFrame.FrameHost, wallWithFrame.Frames[0]);
                                // Unlike the other stud commands, no full frame update follows
                                // when this updater call returns false.
                                bool updatedStudAlignment = framingUpdater.AlignStudsBySelectedStudFaceAndExternalFace(uiDoc.Document, wallWithFrame, null, externalFaceLine, norm);
                                if (updatedStudAlignment)
                                {
                                    return Result.Cancelled;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Align frame studs by two selected faces
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public static Result AllignStudsByTwoFaces(UIDocument uiDoc)
        {
            var result = Result.Succeeded;

            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                var extFaceFilter = new PlanarFaceSelectionFilter(uiDoc.Document);
                //user select external face to allign by. We need norm from face to filter in step below
                Reference extFace = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, ObjectType.Face, extFaceFilter, FramingLocalizationUtils.GetString("globalMessageSelectFace"));
                // The first face's normal drives both the filter for the second face and the
                // parallel check below.
                var faceAndTr = extFaceFilter.GetFaceFromReference(extFace);
                if (faceAndTr != null)
                {
                    // The second face prompt filters location-line-based elements by the first
                    // face's normal.
                    Reference faceToAllignReference;
                    //user select internal beams's face to allign to
                    faceToAllignReference = SelectionUtils.PromptUserToSelectInModelReference(uiDoc, ObjectType.Face, new LocationLineBasedElementFaceByDirection(uiDoc.Document, faceAndTr.GetNormal()), FramingLocalizationUtils.GetString("globalMessageSelectFace"));
                    if (faceToAllignReference != null)
                    {
                        var faceToAllignToAndTr = extFaceFilter.GetFaceFromReference(faceToAllignReference);
                        // A third prompt picks the frame stud. Its wall and frames come back
                        // through the out parameter, and its UniqueId is passed to the updater at
                        // the end.
                        var stud = StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames wallWithFrame);
                        if (stud != null && wallWithFrame != null)
                        {
                            // Only the first face normal is compared with the frame's
                            // left-to-right axis, with either sign accepted; a mismatch shows a
                            // warning and ends as Cancelled.
                            if (!faceAndTr.GetNormal().IsVectorsEqualAnySide(wallWithFrame.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight))
                            {
                                MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageSelectedElementsAreNotParallel"), MessageBoxIcon.Exclamation, true);
                                return Result.Cancelled;
                            }
                            //allign beams by external one
                            FramingUpdater framingUpdater = new FramingUpdater(wallWithFrame.FrameHost, wallWithFrame.Frames[0]);
                            // The frame manager supplies the vertical stud symbol, whose B value
                            // sets the half-width shift below.
                            var manager = WallFramingManager.GetFrameManager(wallWithFrame.FrameHost, wallWithFrame.Frames[0]);

                            // Each face becomes a vertical line from its origin to the origin plus
                            // ten times the frame's bottom-to-top axis, so only the lines'
                            // positions across the frame differ.
                            Line anchorLine = LineUtils.NewLineBound(faceAndTr.GetOrigin(), faceAndTr.GetOrigin() + (wallWithFrame.Frames[0].CommonWallFrameInfo.FrameV.BottomToTop) * 10);
                            Line secondLine = LineUtils.NewLineBound(faceToAllignToAndTr.GetOrigin(), faceToAllignToAndTr.GetOrigin() + (wallWithFrame.Frames[0].CommonWallFrameInfo.FrameV.BottomToTop) * 10);
                            // The anchor must be the left line. If the vector from the anchor
                            // midpoint to the second midpoint does not point along left-to-right,
                            // the lines are swapped; with left-to-right along +X and faces at x=5
                            // and x=2, the line at x=2 becomes the anchor.
                            if (!anchorLine.GetMiddlePointOfCurve().GetVector(secondLine.GetMiddlePointOfCurve()).
                                IsVectorPointingToSide(wallWithFrame.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight))
                            {
                                SwapUtills.Swap(ref anchorLine, ref secondLine);
                            }

                            //we need shift 1d line, because element creating steps centerline based up to structural center line
                            anchorLine = anchorLine.CreateTransformed(Transform.CreateTranslation(wallWithFrame.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight * manager.FramingSymbols.VerticalStudSymbol.B / 2)) as Line;
                            // After the swap, the anchor moves along left-to-right and the second
                            // line moves against it by half of B, so each line moves toward the
                            // other; with B = 0.15, each line shifts by 0.075.
                            secondLine = secondLine.CreateTransformed(Transform.CreateTranslation(wallWithFrame.Frames[0].CommonWallFrameInfo.FrameV.LeftToRight.Negate() * manager.FramingSymbols.VerticalStudSymbol.B / 2)) as Line;

                            // Both lines, a false flag and the stud's UniqueId go to the updater.
                            // A true return ends as Cancelled, and no full update follows in
                            // either case.
                            if (framingUpdater.UpdateStudAlignmentByTwoExternalStuds(uiDoc.Document, wallWithFrame, null, manager, anchorLine, secondLine, false, stud.UniqueId))
                            {
                                return Result.Cancelled;
                            }
                        }
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Align frame studs by two selected external studs
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public static Result AllignStudsByTwoExternalStuds(UIDocument uiDoc)
        {
            var result = Result.Succeeded;
            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                // This stays null when the first pick fails, so the combined check below skips all
                // work.
                Element secondElement = null;
                var elementFirst = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, new LocationLineSelectionFilter() { OnlyFamilyInstance = false }, Ac.Mui.Localization.GetString("messageSelectAnyToAllign"));
                if (elementFirst != null)
                {
                    // The second reference is picked with the same filter and prompt text as the
                    // first.
                    secondElement = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, new LocationLineSelectionFilter() { OnlyFamilyInstance = false }, Ac.Mui.Localization.GetString("messageSelectAnyToAllign"));
                }
                SelectionUtils.ClearSelection(uiDoc);
                if (elementFirst != null && secondElement != null)
                {
                    SelectionUtils.ClearSelection(uiDoc);
                    var stud = StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames wallWithFrame, Ac.Mui.Localization.GetString("messageSelectStudAllign"));
                    if (stud != null && wallWithFrame != null && wallWithFrame.Frames != null && wallWithFrame.Frames.Count > 0)
                    {
                        if (wallWithFrame.Frames[0].LayerInfo.MainLayer == null)
                        {
                            FrameActionUtils.FrameHostStructureChanged(wallWithFrame.FrameHost);
                            return Result.Cancelled;
                        }
                        FramingUpdater framingUpdater = new FramingUpdater(wallWithFrame.FrameHost, wallWithFrame.Frames[0]);
                        // Both reference elements go to the updater together, followed by the same
                        // true-means-Cancelled handling and optional full update as the
                        // single-reference command.
                        bool updatedStudAlignment = framingUpdater.UpdateStudAllignementByTwoExternalStud(uiDoc.Document, wallWithFrame, null, elementFirst, secondElement);
                        if (updatedStudAlignment)
                        {
                            return Result.Cancelled;
                        }
                        if (!GLOBAL_SETTINGS.UseShortUpdateWerePossible &&
                            FramingUpdater.GetUpdaterForFrame(wallWithFrame.FrameHost, wallWithFrame.Frames[0]).UpdateFrame(wallWithFrame.Frames[0], true))
                        {
                            return Result.Cancelled;
                        }
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Aligns vertical siding to actieve wob (to inner or to outer)
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public static Result AllignVerticalSiding(UIDocument uiDoc)
        {
            // This command defaults to Cancelled: it returns Succeeded only after a successful
            // alignment, and any exception also ends as Cancelled.
            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                // The first pick is the siding to align with. Its first host entry and first pair
                // (a stud list in Item1, a frame in Item2) supply the reference.
                var allignToFrameHostAndStudsWithFrames = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc,
                    new OnlyVerticalSidingSelectionFilter(), "Select Vertical Siding to Align with");
                if (allignToFrameHostAndStudsWithFrames != null)
                {
                    // The second filter accepts siding that exists in some frame but not in the
                    // reference frame, so the siding being moved cannot come from the frame it is
                    // aligned to.
                    var studsWithFrames = WallStudSelectionManager.GetSelectedStudsWithFramePairs(uiDoc,
                        new OnlyVerticalSidingSelectionFilter((MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame frame, Element element) =>
                        {
                            return OnlyVerticalSidingSelectionFilter.ExistInFrame(frame, element) &&
                                    !OnlyVerticalSidingSelectionFilter.ExistInFrame(allignToFrameHostAndStudsWithFrames[0].StudsInFrames[0].Item2, element);
                        }), "Select Vertical Siding to Align");
                    if (studsWithFrames != null)
                    {
                        // The two hosts' left-to-right vectors must be parallel; otherwise a "not
                        // parallel" message is shown and the method returns Cancelled.
                        if (VectorUtils.IsParallel(allignToFrameHostAndStudsWithFrames[0].FrameHost.Fv.LeftToRight, studsWithFrames[0].FrameHost.Fv.LeftToRight))
                        {
                            // Only the first siding element and frame from each selection are
                            // passed to the aligner.
                            VerticalSidingAllignerBetweenTwoFrames vsAlligner = new VerticalSidingAllignerBetweenTwoFrames(
                                allignToFrameHostAndStudsWithFrames[0].StudsInFrames[0].Item1[0], allignToFrameHostAndStudsWithFrames[0].StudsInFrames[0].Item2,
                               studsWithFrames[0].StudsInFrames[0].Item1[0], studsWithFrames[0].StudsInFrames[0].Item2);
                            if (vsAlligner.Allign())
                            {
                                // After a successful align, only the moved siding's frame is
                                // regenerated; the reference frame is left as it is.
                                FramingUpdater.GetUpdaterForFrame(studsWithFrames[0].FrameHost, studsWithFrames[0].StudsInFrames[0].Item2).UpdateFrame(studsWithFrames[0].StudsInFrames[0].Item2, true);
                                return Result.Succeeded;
                            }
                        }
                        else
                        {
                            MessageBoxUtilities.ShowMessage1("Frames are not parallel!", MessageBoxIcon.Hand, true);
                        }
                    }
                }
            }
            catch { }
            return Result.Cancelled;
        }

        /// <summary>
        /// Sets whether cripples follow studs (allign true) or the nearest left stud (allign false)
        /// on the picked stud's frame, then regenerates that frame.
        /// </summary>
        public static Result AllignCripples(UIDocument uiDoc, bool allign)
        {
            var result = Result.Succeeded;
            try
            {
                var stud = StudSelectionManager.GetSingleStud(uiDoc, out WallAndFrames wallWithFrame);
                SelectionUtils.ClearSelection(uiDoc);
                if (stud != null && wallWithFrame != null && wallWithFrame.Frames != null && wallWithFrame.Frames.Count > 0)
                {
                    if (wallWithFrame.Frames[0].LayerInfo.MainLayer == null)
                    {
                        FrameActionUtils.FrameHostStructureChanged(wallWithFrame.FrameHost);
                        return Result.Cancelled;
                    }
                    // IsAllignByCripplesAllowed gates the change; when it refuses, the settings
                    // stay untouched and the method still returns Succeeded.
                    if (FrameAllignUtils.IsAllignByCripplesAllowed(allign, wallWithFrame.Frames[0]))
                    {
                        // The two flags are always set as opposites, so after this call exactly
                        // one cripple mode is on.
                        wallWithFrame.Frames[0].CommonWallFrameInfo.ToolsSettings.AutoAllignCripplesWithStuds = allign;
                        wallWithFrame.Frames[0].CommonWallFrameInfo.ToolsSettings.AutoAllignCriplesWithNearestLeftStud = !allign;
                        FramingUpdater framingUpdater = new FramingUpdater(wallWithFrame.FrameHost, wallWithFrame.Frames[0]);
                        // The return value of UpdateFrame is ignored here; cancellation is read
                        // from the progress bar instead.
                        framingUpdater.UpdateFrame(wallWithFrame.Frames[0], true);
                        // If a progress bar is shown and the user stopped it during the update,
                        // the command reports Cancelled.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Aligns noggings to selected noggings
        /// </summary>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        public static Result AllignNoggings(UIDocument uiDoc)
        {
            var result = Result.Succeeded;
            try
            {
                SelectionUtils.ClearSelection(uiDoc);
                // The first pick is the element whose position the frame's noggings are shifted to
                // match; the cast gives null for picks that are not family instances, which ends
                // the command.
                FamilyInstance noggingToAllign = SelectionUtils.PromptUserToSelectInModel(uiDoc, ObjectType.Element, new LocationLineSelectionFilter(),
                    FramingLocalizationUtils.GetString("messageSelectAnyToAllign")) as FamilyInstance;
                if (noggingToAllign != null)
                {
                    FamilyInstance noggingAllignTo;
                    // The second pick accepts either a stud in a horizontal additional element or
                    // a nogging, through a logical OR of two filters.
                    var additionalHasStudFilter = new StudInAdditionalSelectionFilter(
                        new MideLia.Revit.FramingExtensions4D.Classes.Selection.StudSelectionFilter(), true, AdditionalElementType.Horizontal, false);
                    var noggingsFilter = new OnlyNoggingsSelectionFilter();
                    var logicalOrSelectionFilter = new LogicalOrSelectionFilter(additionalHasStudFilter, noggingsFilter);
                    // Returns the picked frame element through noggingAllignTo and its wall with
                    // frames as the result.
                    WallAndFrames wallWithFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, out noggingAllignTo,
                        FramingLocalizationUtils.GetString("messageSelectNoggingForAllign"), logicalOrSelectionFilter);
                    if (noggingAllignTo != null && wallWithFrame != null && wallWithFrame.Frames != null && wallWithFrame.Frames.Count > 0)
                    {
                        var totalFrame = wallWithFrame.Frames[0];
                        if (totalFrame.LayerInfo.MainLayer == null)
                        {
                            FrameActionUtils.FrameHostStructureChanged(wallWithFrame.FrameHost);
                            return Result.Cancelled;
                        }
                        // The reference element's location-curve direction must match the frame
                        // normal or its left-to-right axis, in either sign; otherwise a warning
                        // ends the command as Cancelled.
                        XYZ norm = noggingToAllign.GetVectorOfElementLocationCurve();
                        bool parallel = norm.IsVectorsEqualAnySide(totalFrame.CommonWallFrameInfo.FrameV.Normal) ||
                            norm.IsVectorsEqualAnySide(totalFrame.CommonWallFrameInfo.FrameV.LeftToRight);
                        if (!parallel)
                        {
                            MessageBoxUtilities.ShowMessage1(FramingLocalizationUtils.GetString("globalMessageFramesAreNotParallel"), MessageBoxIcon.Exclamation, true);
                            return Result.Cancelled;
                        }

                        // Array settings come from a noggings manager that owns the picked
                        // nogging. If there is none, a horizontal additional element group found
                        // by the nogging's UniqueId is used instead.
                        var noggingsManager = NoggingsManagerUtils.GetNoggingManagerByBeam(totalFrame, noggingAllignTo);
                        if (noggingsManager != null)
                        {
                            AllignNoggings(uiDoc, noggingsManager, noggingAllignTo, totalFrame, noggingToAllign, wallWithFrame.FrameHost);
                        }
                        else
                        {
                            var horizontalElements = totalFrame.FindAdditionalElementByStud(noggingAllignTo.UniqueId, out AdditionalElementType elementType);
                            // Only a result that is AdditionalElementCreateData is handled; any
                            // other result leaves the frame unchanged.
                            if (horizontalElements is AdditionalElementCreateData data)
                            {
                                //we have one known stud for horizontal settings and large amount of unknown elements, linked with this stud
                                data = AdditionalHorizontalGroupUpdater.GetMainGroupElementAdditionHorizontal(data, totalFrame);
                                // When no main group is found, nothing is aligned and the command
                                // still returns Succeeded.
                                if (data != null)
                                {
                                    AllignHorAdditional(data, noggingAllignTo, totalFrame, noggingToAllign, wallWithFrame.FrameHost);
                                }
                            }

                        }
                        // Whichever path ran, a user stop on a shown progress bar turns the result
                        // into Cancelled.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return Result.Cancelled;
                        }
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// Shifts the offset of the nogging array so that one array position meets the reference.
        /// At the call site, the parameter named noggingToAllign receives the nogging picked in the
        /// frame, and noggingAllignTo receives the reference element.
        /// </summary>
        private static void AllignNoggings(UIDocument uiDoc, NoggingsManager nmDest, FamilyInstance noggingToAllign, TotalFrame destFrame, FamilyInstance noggingAllignTo, FramingHost frameHost)
        {
            if (nmDest != null)
            {
                // The array settings are looked up by the frame nogging; without them nothing
                // changes and no update runs.
                ArrayNoggings arraySource = NoggingsManagerUtils.GetArraySettingsByBeam(nmDest, noggingToAllign);
                if (arraySource != null)
                {
                    // Distance is measured along bottom-to-top, or top-to-bottom for arrays that
                    // run from the top, so the offset moves in the array's own direction.
                    XYZ norm = destFrame.CommonWallFrameInfo.FrameV.BottomToTop;
                    if (ArrayFromTopBottomUtils.IsFromTop(arraySource.ArrayDirection))
                    {
                        norm = norm.Negate();
                    }
                    // Signed distance between the two location-curve midpoints, measured along
                    // norm.
                    double dist = noggingToAllign.GetLocationCurveCurve().GetMiddlePointOfCurve().GetDistanceInVerctorWithSign(noggingAllignTo.GetLocationCurveCurve().GetMiddlePointOfCurve(), norm);
                    // Only the remainder modulo Spacing is added, which moves the array by less
                    // than one spacing. A dist of 1250 with spacing 600 gives 50, and -1250 gives
                    // -50, since C# % keeps the sign of the dividend.
                    dist = dist % arraySource.Spacing;
                    // The changed offset takes effect through the frame update that follows.
                    arraySource.Offset += dist;
                    var framingUpdater = new FramingUpdater(frameHost, destFrame);
                    // This path always runs a full update, whatever
                    // GLOBAL_SETTINGS.UseShortUpdateWerePossible says.
                    framingUpdater.UpdateFrame(destFrame, true);
                }
            }
        }

        /// <summary>
        /// Uses the same offset arithmetic as the noggings-manager path, applied to Array1 of the
        /// group's nogging settings; the parameters receive the elements in the same swapped order.
        /// </summary>
        private static void AllignHorAdditional(AdditionalElementCreateData mainGroupElement, FamilyInstance noggingToAllign, TotalFrame destFrame, FamilyInstance noggingAllignTo, FramingHost frameHost)
        {
            XYZ norm = destFrame.CommonWallFrameInfo.FrameV.BottomToTop;
            if (ArrayFromTopBottomUtils.IsFromTop(mainGroupElement.NoggingSettings.Settings.Array1.ArrayDirection))
            {
                norm = norm.Negate();
            }
            double dist = noggingToAllign.GetLocationCurveCurve().GetMiddlePointOfCurve().GetDistanceInVerctorWithSign(noggingAllignTo.GetLocationCurveCurve().GetMiddlePointOfCurve(), norm);
            dist %= mainGroupElement.NoggingSettings.Settings.Array1.Spacing;
            mainGroupElement.NoggingSettings.Settings.Array1.Offset += dist;
            // With short updates on, only this horizontal group is rebuilt through
            // UpdateSingleHorAdditionalGroup; otherwise the whole frame is regenerated.
            bool shortUpdateAvailable = GLOBAL_SETTINGS.UseShortUpdateWerePossible;
            var updateManager = FramingUpdater.GetUpdaterForFrame(frameHost, destFrame);
            if (shortUpdateAvailable)
            {
                AdditionalHorizontalElementModify.UpdateSingleHorAdditionalGroup(updateManager, mainGroupElement, destFrame, frameHost);
            }
            else
            {
                updateManager.UpdateFrame(destFrame, true);
            }

        }

        public static Result SetFrameMaxSpacing(UIDocument uiDoc)
        {
            // The false argument is passed to the single-frame lookup. The command continues only
            // when exactly one frame is found; otherwise it returns Cancelled without changes.
            var wallWithFrame = WallStudSelectionManager.GetSingleFrameFromStud(uiDoc, false);
            if (wallWithFrame != null && wallWithFrame.Frames != null && wallWithFrame.Frames.Count == 1)
            {
                TotalFrame totalWallFrame = wallWithFrame.Frames[0];
                return SetFrameMaxSpacing(totalWallFrame, wallWithFrame.FrameHost, uiDoc);
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Set maximum spacing to frame
        /// </summary>
        /// <param name="totalWallFrame"></param>
        /// <param name="frameHost"></param>
        /// <param name="uiDoc"></param>
        /// <returns></returns>
        private static Result SetFrameMaxSpacing(TotalFrame totalWallFrame, FramingHost frameHost, UIDocument uiDoc)
        {
            // MultiHostMaxSpacingService does the spacing calculation for this frame and host, and
            // its Result is returned unchanged.
            var mss = new MultiHostMaxSpacingService(uiDoc.Document, totalWallFrame, frameHost);
            return mss.CalulateMaxSpacing();
        }
    }

}
