/*
 * Removes from a Revit document the elements that a wall frame produced, by walking a TotalFrame's
 * parts and passing each one to a matching Delete overload. The overloads form a tree: containers
 * and managers hand their lists to list overloads, and these reach single segments. Most branches
 * end in ProfileCurve.RemoveAllBeams or in DocumentUtils.DeleteElement(s). Nearly every overload
 * wraps its work in an empty catch, so an exception silently ends that overload's remaining work
 * while the caller carries on with its next part. Only the instance entry point checks the
 * progress bar for user cancellation between groups. Revit accepts element deletion only inside an
 * open transaction, so callers must start one first.
 */
using Ac.ProgressBar;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Header;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.VerticalHoles;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.TrimmerStudManagers;
using MideLia.Revit.FramingExtensions4D.Classes.Services;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// The instance keeps the document only for Delete(TotalFrame) and the few instance overloads.
    /// The static overloads take the document as an argument and can be called without an instance.
    /// </summary>
    public class FrameDeleter
    {
        /// <summary>
        /// Set once by the constructor and passed to every overload that Delete(TotalFrame) calls.
        /// </summary>
        Document _doc;

        public FrameDeleter(Document doc)
        {
            _doc = doc;
        }


        /// <summary>
        /// Deletes the frame's groups in a fixed order: plates, side segments, vertical groups,
        /// openings, T-joins, profile nodes, noggings, additional elements, bracing, then holes,
        /// details and external elements. A cancel after any checked group returns at once and
        /// leaves all later groups in the model. A null frame does nothing.
        /// </summary>
        public void Delete(TotalFrame totalWallFrame)
        {
            try
            {
                if (totalWallFrame == null)
                    return;

                // Plate beams arrive as element lists and go through the list overload, which also
                // removes each beam's hosted elements. No cancel check separates the top and
                // bottom plates.
                Delete(totalWallFrame.GetAllTopPlateBeams(_doc, true), _doc);
                Delete(totalWallFrame.GetAllBottomPlateBeams(_doc, true), _doc);

                // Cancellation is honoured only while the progress bar is shown. With no bar the
                // method always runs to the end.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return;

                if (totalWallFrame.SideSegments != null)
                {
                    Delete(totalWallFrame.SideSegments, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;
                }

                if (totalWallFrame.VerticalSegmentGroups != null)
                {
                    Delete(totalWallFrame.VerticalSegmentGroups, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;
                }

                if (totalWallFrame.HasFrameOpenings())
                {
                    Delete(totalWallFrame.FrameOpenings, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;
                }

                if (totalWallFrame.TJoinsManger != null)
                {
                    Delete(totalWallFrame.TJoinsManger, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;
                }

                if (totalWallFrame.TopProfileNodes != null)
                {
                    Delete(totalWallFrame.TopProfileNodes, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;
                }

                if (totalWallFrame.BottomProfileNodes != null)
                {
                    Delete(totalWallFrame.BottomProfileNodes, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;
                }

                // Each nogging manager is deleted on its own, with a cancel check after each one,
                // so a cancel stops between managers rather than after all of them.
                var nManagers = totalWallFrame.GetNoggingManagers(true, true, true, false);

                foreach (var mng in nManagers)
                {
                    Delete(mng, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;
                }

                if (totalWallFrame.AdditionalElementsManager != null)
                {
                    Delete(totalWallFrame.AdditionalElementsManager, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;
                }

                if (totalWallFrame.BracingManager != null)
                {
                    Delete(totalWallFrame.BracingManager, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;
                }

                if (totalWallFrame.BracingGroupManager != null)
                {
                    Delete(totalWallFrame.BracingGroupManager, _doc);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                        return;
                }

                // These three managers use the VerticalHolesManager overload with both flags
                // false. That selects its last branch, which deletes all five hole lists and
                // resets them to empty. None of the remaining steps checks for cancellation.
                Delete(totalWallFrame.VerticalHoleManager, _doc, false, false);
                Delete(totalWallFrame.DetailsOnHorizontalManager, _doc, false, false);
                Delete(totalWallFrame.DetailsOnStudsJoistsManager, _doc, false, false);
                // No null check is made here. A null manager throws inside that overload and is
                // swallowed there.
                Delete(totalWallFrame.AdditionalDetailsManager, _doc);


                // External elements are removed last, after every frame part.
                if (totalWallFrame.ExternalAdditionalFrameElements != null)
                {
                    Delete(totalWallFrame.ExternalAdditionalFrameElements?.CopiedFrameElements, _doc);
                    Delete(totalWallFrame.ExternalAdditionalFrameElements?.AddedExternalFrameElements, _doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes every beam the manager reports, then replaces its six InserterDetails lists with
        /// new empty ones. The resets share the try with the deletion, so if the deletion throws,
        /// the lists keep their old entries. A null manager throws at once and nothing changes.
        /// </summary>
        public static void Delete(AdditionalDetailsManager holeManager, Document doc)
        {
            try
            {
                DocumentUtils.DeleteElements(holeManager.GetAllBeams(doc), doc);

                holeManager.InserterDetails = new List<string>();
                holeManager.InserterDetails1 = new List<string>();
                holeManager.InserterDetails2 = new List<string>();
                holeManager.InserterDetails3 = new List<string>();
                holeManager.InserterDetails4 = new List<string>();
                holeManager.InserterDetails5 = new List<string>();
            }
            catch { }
        }

        /// <summary>
        /// Works in three modes, chosen in this order: separate-command details only, standard
        /// details only, or everything. If both flags are true, the first mode wins.
        /// VertHoleSettings governs Holes, and AdditionalTabs[0] to [3] govern Holes1 to Holes4.
        /// Each list that is deleted is replaced by a new empty list, so the manager no longer
        /// holds the removed instances. Example: in the first mode, with UseAddDetailsCommand set
        /// on the main settings and on tab 1 only, just Holes and Holes2 are deleted and reset.
        /// </summary>
        public static void Delete(VerticalHolesManager holeManager,
            Document doc,
            bool deleteOnlyDetailsAddedWithSeparateAddCommand = false,
            bool deleteOnlyDetailsAddedStandartWay = false)
        {
            try
            {
                if (holeManager == null)
                    return;

                if (deleteOnlyDetailsAddedWithSeparateAddCommand)
                {
                    if (holeManager.VertHoleSettings != null && holeManager.VertHoleSettings.UseAddDetailsCommand)
                    {
                        Delete(holeManager.Holes, doc);
                        holeManager.Holes = new List<VerticalHoleInstance>();
                    }

                    // The tabs are read by fixed index 0 to 3. If AdditionalTabs has fewer than
                    // four entries, the out-of-range index throws and the empty catch ends the
                    // method, so any later lists stay untouched.
                    if (holeManager.VertHoleSettings != null && holeManager.VertHoleSettings.AdditionalTabs != null)
                    {
                        if (holeManager.VertHoleSettings.AdditionalTabs[0] != null
                            && holeManager.VertHoleSettings.AdditionalTabs[0].UseAddDetailsCommand)
                        {
                            Delete(holeManager.Holes1, doc);
                            holeManager.Holes1 = new List<VerticalHoleInstance>();
                        }

                        if (holeManager.VertHoleSettings.AdditionalTabs[1] != null
                           && holeManager.VertHoleSettings.AdditionalTabs[1].UseAddDetailsCommand)
                        {
                            Delete(holeManager.Holes2, doc);
                            holeManager.Holes2 = new List<VerticalHoleInstance>();
                        }

                        if (holeManager.VertHoleSettings.AdditionalTabs[2] != null
                           && holeManager.VertHoleSettings.AdditionalTabs[2].UseAddDetailsCommand)
                        {
                            Delete(holeManager.Holes3, doc);
                            holeManager.Holes3 = new List<VerticalHoleInstance>();
                        }

                        if (holeManager.VertHoleSettings.AdditionalTabs[3] != null
                           && holeManager.VertHoleSettings.AdditionalTabs[3].UseAddDetailsCommand)
                        {
                            Delete(holeManager.Holes4, doc);
                            holeManager.Holes4 = new List<VerticalHoleInstance>();
                        }
                    }
                }
                else if (deleteOnlyDetailsAddedStandartWay)
                {
                    // The standard-way mode needs both conditions: the settings must not use the
                    // add-details command, and UpdateHolesPositions must be set. Settings that do
                    // not update positions keep their holes.
                    if (holeManager.VertHoleSettings != null
                        && !holeManager.VertHoleSettings.UseAddDetailsCommand
                        && holeManager.VertHoleSettings.UpdateHolesPositions)
                    {
                        Delete(holeManager.Holes, doc);
                        holeManager.Holes = new List<VerticalHoleInstance>();
                    }

                    if (holeManager.VertHoleSettings != null && holeManager.VertHoleSettings.AdditionalTabs != null)
                    {
                        if (holeManager.VertHoleSettings.AdditionalTabs[0] != null
                            && !holeManager.VertHoleSettings.AdditionalTabs[0].UseAddDetailsCommand
                            && holeManager.VertHoleSettings.AdditionalTabs[0].UpdateHolesPositions)
                        {
                            Delete(holeManager.Holes1, doc);
                            holeManager.Holes1 = new List<VerticalHoleInstance>();
                        }

                        if (holeManager.VertHoleSettings.AdditionalTabs[1] != null
                            && !holeManager.VertHoleSettings.AdditionalTabs[1].UseAddDetailsCommand
                            && holeManager.VertHoleSettings.AdditionalTabs[1].UpdateHolesPositions)
                        {
                            Delete(holeManager.Holes2, doc);
                            holeManager.Holes2 = new List<VerticalHoleInstance>();
                        }

                        if (holeManager.VertHoleSettings.AdditionalTabs[2] != null
                            && !holeManager.VertHoleSettings.AdditionalTabs[2].UseAddDetailsCommand
                            && holeManager.VertHoleSettings.AdditionalTabs[2].UpdateHolesPositions)
                        {
                            Delete(holeManager.Holes3, doc);
                            holeManager.Holes3 = new List<VerticalHoleInstance>();
                        }

                        if (holeManager.VertHoleSettings.AdditionalTabs[3] != null
                            && !holeManager.VertHoleSettings.AdditionalTabs[3].UseAddDetailsCommand
                            && holeManager.VertHoleSettings.AdditionalTabs[3].UpdateHolesPositions)
                        {
                            Delete(holeManager.Holes4, doc);
                            holeManager.Holes4 = new List<VerticalHoleInstance>();
                        }
                    }
                }
                else
                {
                    // All five lists are deleted before any reset. A null list is harmless here
                    // because the list overload catches its own exception, and the next list still
                    // runs.
                    Delete(holeManager.Holes, doc);
                    Delete(holeManager.Holes1, doc);
                    Delete(holeManager.Holes2, doc);
                    Delete(holeManager.Holes3, doc);
                    Delete(holeManager.Holes4, doc);

                    holeManager.Holes = new List<VerticalHoleInstance>();
                    holeManager.Holes1 = new List<VerticalHoleInstance>();
                    holeManager.Holes2 = new List<VerticalHoleInstance>();
                    holeManager.Holes3 = new List<VerticalHoleInstance>();
                    holeManager.Holes4 = new List<VerticalHoleInstance>();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// A null provider gives a null list, and the list overload swallows the resulting
        /// exception, so nothing is deleted.
        /// </summary>
        public static void Delete<T>(IBeamProvider<T> beamProvider, Document doc) where T : Element
        {
            Delete(beamProvider?.GetAllBeams(doc), doc);
        }

        /// <summary>
        /// For each element, the elements hosted on it are deleted first, found through HostUtils
        /// with ElementInfoCS.GetHostElement as the host lookup, and then the element itself. An
        /// exception on one element ends the loop and leaves all later elements in place. A null
        /// list is swallowed.
        /// </summary>
        public static void Delete<T>(List<T> elements, Document doc) where T : Element
        {
            try
            {
                foreach (var el in elements)
                {
                    DocumentUtils.DeleteElements(HostUtils.GetHostedElements(el, MideLia.ElementExtentions.ElementInfoCS.GetHostElement, false), doc);
                    DocumentUtils.DeleteElement(el);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Deletes the segment each hole instance created. A failure inside one segment is caught
        /// by the FrameSegment overload and the loop continues. A null instance, however, ends the
        /// loop.
        /// </summary>
        static void Delete(List<VerticalHoleInstance> list, Document doc)
        {
            try
            {
                foreach (var fb in list)
                {
                    Delete(fb.CreatedSegment, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// A frame segment owns its beams through its ProfileCurve, so deleting the segment means
        /// clearing that curve.
        /// </summary>
        static void Delete(FrameSegment frameSegment, Document doc)
        {
            try
            {
                Delete(frameSegment.ProfileCurve, doc);
            }
            catch { }
        }

        /// <summary>
        /// Most segment branches in this class end here. The curve removes all of its beams from
        /// the document.
        /// </summary>
        static void Delete(ProfileCurve profileCurve, Document doc)
        {
            try
            {
                profileCurve.RemoveAllBeams(doc);
            }
            catch { }
        }

        /// <summary>
        /// Only the Braces list is handled. A null manager throws and is swallowed.
        /// </summary>
        public static void Delete(BracingManager bracingManager, Document doc)
        {
            try
            {
                Delete(bracingManager.Braces, doc);
            }
            catch { }
        }

        /// <summary>
        /// This overload and the brace-group one below are instance methods, so deleting brace
        /// groups needs a FrameDeleter rather than a static call.
        /// </summary>
        public void Delete(BraceGroupManager bracingGroupManager, Document doc)
        {
            try
            {
                Delete(bracingGroupManager.Groups, doc);
            }
            catch { }
        }

        /// <summary>
        /// The inner try isolates each group, so a group whose Items throws does not stop the
        /// groups after it. The outer try catches a null group list.
        /// </summary>
        public void Delete(List<BraceGroup> braceGroups, Document doc)
        {
            try
            {
                foreach (var bg in braceGroups)
                {
                    try
                    {
                        foreach (var gi in bg.Items)
                        {
                            Delete(gi, doc);
                        }
                    }
                    catch { }
                }
            }
            catch { }
        }

        /// <summary>
        /// A null list is skipped, and each brace goes through the single-brace overload.
        /// </summary>
        static void Delete(List<DiagonalFrameSegment> braces, Document doc)
        {
            try
            {
                if (braces != null)
                {
                    foreach (var fb in braces)
                    {
                        Delete(fb, doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Both nogging lists are cleared. A null manager is skipped.
        /// </summary>
        public static void Delete(NoggingsManager noggingsManager, Document doc)
        {
            try
            {
                if (noggingsManager != null)
                {
                    Delete(noggingsManager.Noggings, doc);
                    Delete(noggingsManager.Noggings2, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// The segment deletions and the vertical-face details sit in separate try blocks. The
        /// details are therefore still attempted when a segment deletion throws, for example when
        /// AdditionalVerticalBlocksManager is null. Inside the first block, an exception stops the
        /// remaining segment kinds.
        /// </summary>
        public static void Delete(AdditionalElementManager addManager, Document doc)
        {
            try
            {
                Delete(addManager.GetAllHorizontal(), doc);
                Delete(addManager.Vertical, doc);
                Delete(addManager.VerticalSupportStuds, doc);
                Delete(addManager.AdditionalVerticalBlocksManager.Blocks, doc);
            }
            catch { }

            try
            {
                doc.DeleteElements(addManager.DetailsOnVericalFace);
            }
            catch { }
        }

        /// <summary>
        /// A null list is skipped. An exception on one item ends the loop for this list only.
        /// </summary>
        static void Delete(List<AdditionalVerticalAdditionalStudCreateData> list, Document doc)
        {
            try
            {
                if (list != null)
                {
                    foreach (var cd in list)
                    {
                        Delete(cd, doc);
                    }
                }
            }
            catch { }
        }

        static void Delete(List<AdditionalVerticalCreateData> list, Document doc)
        {
            try
            {
                if (list != null)
                {
                    foreach (var cd in list)
                    {
                        Delete(cd, doc);
                    }
                }
            }
            catch { }
        }

        static void Delete(List<AdditionalVerticalBlock> list, Document doc)
        {
            try
            {
                if (list != null)
                {
                    foreach (var cd in list)
                    {
                        Delete(cd, doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Any null link in the chain makes this a no-op instead of an exception.
        /// </summary>
        static void Delete(AdditionalVerticalCreateData segment, Document doc)
        {
            try
            {
                segment?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
            }
            catch { }
        }

        static void Delete(AdditionalVerticalBlock segment, Document doc)
        {
            try
            {
                segment?.CreatedSegment?.ProfileCurve?.RemoveAllBeams(doc);
            }
            catch { }
        }

        /// <summary>
        /// The single-item overload has no try of its own, so an exception there ends this loop and
        /// leaves later items in place.
        /// </summary>
        public static void Delete(List<AdditionalElementCreateData> horizontalSegments, Document doc)
        {
            try
            {
                if (horizontalSegments != null)
                {
                    foreach (var hs in horizontalSegments)
                    {
                        Delete(hs, doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Two paths. Ordinary items delete their beams through the item's own DeleteAllBeams.
        /// Items of type AddedAsExternalElement instead pass each beam from their profile curve to
        /// StudInfo.Remove and do not go through DeleteAllBeams. An item with no created segment or
        /// curve is skipped.
        /// </summary>
        static void Delete(AdditionalElementCreateData segment, Document doc)
        {
            if (segment?.CreatedSegment?.ProfileCurve != null)
            {
                if (segment?.HorizontalAdditionalElementType != AdditionalHorizontalElementType.AddedAsExternalElement)
                {
                    segment.DeleteAllBeams(doc);
                }
                else
                    segment.CreatedSegment.ProfileCurve.GetAllBeams(doc, true).ForEach(StudInfo.Remove);
            }
        }

        /// <summary>
        /// A null list is skipped. Each node goes to the single-node overload, which skips nulls.
        /// </summary>
        public static void Delete(List<BottomProfileNode> nodes, Document doc)
        {
            try
            {
                if (nodes != null)
                {
                    foreach (var n in nodes)
                    {
                        Delete(n, doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Only the node's Ridge is deleted.
        /// </summary>
        public static void Delete(ProfileNode node, Document doc)
        {
            try
            {
                if (node != null)
                {
                    Delete(node.Ridge, doc);
                }
            }
            catch { }
        }

        public static void Delete(List<TopProfileNode> nodes, Document doc)
        {
            try
            {
                if (nodes != null)
                {
                    foreach (var n in nodes)
                    {
                        Delete(n, doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Skipped when the manager or its TJoins list is null. Each T-join is passed to the
        /// TJoinInfo overload, which removes only its centre segment.
        /// </summary>
        void Delete(TJoinManager tJoinManager, Document doc)
        {
            try
            {
                if (tJoinManager != null && tJoinManager.TJoins != null)
                {
                    foreach (var tj in tJoinManager.TJoins)
                    {
                        Delete(tj, doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Delete only the T-Join center segment. 
        /// The noggings under the t-join are not deleted and need to be
        /// deleted using the corresponding delete method.
        /// </summary>
        public static void Delete(TJoinInfo tJoinInfo, Document doc)
        {
            try
            {
                if (tJoinInfo != null)
                {
                    Delete(tJoinInfo.CenterSegment, doc);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// A null list throws and is swallowed. A null opening is skipped by the single-opening
        /// overload.
        /// </summary>
        public static void Delete(List<FrameOpening> frameOpenings, Document doc)
        {
            try
            {
                foreach (var fo in frameOpenings)
                {
                    Delete(fo, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// Parts are removed in order: king studs, headers, sills, trimmers, cripples, header and
        /// sill frames, and the joined opening last. Everything shares one try, so an exception at
        /// any step skips the later parts of this opening. The list caller still moves on to the
        /// next opening.
        /// </summary>
        static void Delete(FrameOpening fOpening, Document doc)
        {
            try
            {
                if (fOpening != null)
                {
                    if (fOpening.KingStudsManager != null)
                    {
                        Delete(fOpening.KingStudsManager, doc);
                    }
                    if (fOpening.OpeningHeader != null)
                    {
                        Delete(fOpening.OpeningHeader, doc);
                    }
                    if (fOpening.TopSupportHeader != null)
                    {
                        Delete(fOpening.TopSupportHeader, doc);
                    }
                    // Sills and top trimmers are guarded by the opening's own checks instead of a
                    // null test.
                    if (fOpening.HasSills())
                    {
                        Delete(fOpening.OpeningSill, doc);
                    }
                    if (fOpening.TrimmerStudsManager != null)
                    {
                        // Trimmer studs go through the element-list overload, so elements hosted
                        // on them are removed as well. The king stud manager path does not do
                        // this.
                        Delete(fOpening.TrimmerStudsManager.GetAllBeams(doc, null), doc);
                    }
                    if (fOpening.HasTopTrimmers())
                    {
                        Delete(fOpening.TopTrimmerStudsManager, doc);
                    }
                    if (fOpening.BottomTrimmerStudsManager != null)
                    {
                        Delete(fOpening.BottomTrimmerStudsManager, doc);
                    }
                    if (fOpening.BottomCrippleStudsManager != null)
                    {
                        Delete(fOpening.BottomCrippleStudsManager, doc);
                    }
                    if (fOpening.TopCrippleStudsManager != null)
                    {
                        Delete(fOpening.TopCrippleStudsManager, doc);
                    }

                    // The header frame and the sill frame share one helper because both are
                    // OpeningHeaderFrame values. A null frame is skipped inside it.
                    DeleteSillHeaderFrames(fOpening.HeaderFrame, doc);
                    DeleteSillHeaderFrames(fOpening.SillFrame, doc);

                    if (fOpening.JoinedOpening != null)
                    {
                        Delete(fOpening.JoinedOpening, doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Deletes each single header frame returned by GetSingleHeaderFrames, then the frame's
        /// TopCripleRidges. A null frame is skipped.
        /// </summary>
        private static void DeleteSillHeaderFrames(OpeningHeaderFrame sillHeaderFrame, Document doc)
        {
            try
            {
                if (sillHeaderFrame != null)
                {
                    foreach (var hf in sillHeaderFrame.GetSingleHeaderFrames())
                    {
                        Delete(hf, doc);
                    }

                    Delete(sillHeaderFrame.TopCripleRidges, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// The whole method runs in one try. The first null manager or list it dereferences ends
        /// it. Example: if LeftTrimmerManager is null, the first line throws and nothing of the
        /// joined opening is deleted.
        /// </summary>
        static void Delete(JoinedFrameOpening joinedFrameOpening, Document doc)
        {
            try
            {
                Delete(joinedFrameOpening.LeftTrimmerManager.GetAllBeams(doc, null), doc);
                Delete(joinedFrameOpening.RightTrimmerManager.GetAllBeams(doc, null), doc);

                Delete(joinedFrameOpening.LeftTrimmerManager, doc);
                Delete(joinedFrameOpening.LeftKingManager, doc);
                Delete(joinedFrameOpening.RightKingManager, doc);

                // The pools go to the shared sill and shared header overloads, which delete the
                // segments held by each shared entry.
                Delete(joinedFrameOpening.HeaderPool, doc);
                Delete(joinedFrameOpening.TopSupportPool, doc);
                Delete(joinedFrameOpening.SillPool, doc);

                // Four separate passes over OtherTrimmerManagers mean every entry's Left is
                // deleted before any entry's Middle, and so on.
                joinedFrameOpening.OtherTrimmerManagers.ForEach(x => Delete(x.Left, doc));
                joinedFrameOpening.OtherTrimmerManagers.ForEach(x => Delete(x.Middle, doc));
                joinedFrameOpening.OtherTrimmerManagers.ForEach(x => Delete(x.Right, doc));
                joinedFrameOpening.OtherTrimmerManagers.ForEach(x => Delete(x.RotatedCenter, doc));

                joinedFrameOpening.BottomTrimmerManagers.ForEach(x => Delete(x, doc));
                joinedFrameOpening.TopTrimmerManagers.ForEach(x => Delete(x, doc));
                joinedFrameOpening.BottomCrippleManagers.ForEach(x => Delete(x, doc));
                joinedFrameOpening.TopCrippleManagers.ForEach(x => Delete(x, doc));
            }
            catch { }
        }

        /// <summary>
        /// Deletes the Sill of each shared entry. A null pool or list throws and is swallowed.
        /// </summary>
        static void Delete(SharedSills sharedSills, Document doc)
        {
            try
            {
                sharedSills.SharedSegments.ForEach(x => Delete(x.Sill, doc));
            }
            catch
            { }
        }

        /// <summary>
        /// Every entry's Header is removed before any TopSupportHeader, because the two are
        /// separate passes.
        /// </summary>
        static void Delete(SharedHeaders sharedHeaders, Document doc)
        {
            try
            {
                sharedHeaders.SharedSegments.ForEach(x => Delete(x.Header, doc));
                sharedHeaders.SharedSegments.ForEach(x => Delete(x.TopSupportHeader, doc));
            }
            catch
            { }
        }

        /// <summary>
        /// The simple pool holds headers only, so there is no top-support pass.
        /// </summary>
        static void Delete(SharedHeadersSimple sharedHeaders, Document doc)
        {
            try
            {
                sharedHeaders.SharedSegments.ForEach(x => Delete(x.Header, doc));
            }
            catch
            { }
        }

        /// <summary>
        /// Delete only real wall elements.
        /// </summary>
        public static void Delete(OpeningHeaderFrame openingHeaderFrame, Document doc)
        {
            try
            {
                if (openingHeaderFrame != null)
                {
                    if (openingHeaderFrame.Segments != null && openingHeaderFrame.Segments.Segments != null)
                    {
                        foreach (var sf in openingHeaderFrame.Segments.Segments)
                        {
                            Delete(sf, doc);
                        }
                    }

                    if (openingHeaderFrame.VerticalSegmentGroups != null)
                    {
                        foreach (var vsg in openingHeaderFrame.VerticalSegmentGroups)
                        {
                            if (vsg != null && vsg.Segments != null)
                            {
                                foreach (var s in vsg.Segments)
                                {
                                    Delete(s, doc);
                                }
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Clears the segment's profile curve. A null segment throws and is swallowed.
        /// </summary>
        static void Delete(BottomProfileSegment seg, Document doc)
        {
            try
            {
                Delete(seg.ProfileCurve, doc);
            }
            catch { }
        }

        /// <summary>
        /// Both stud sides are cleared. A null manager is skipped.
        /// </summary>
        static void Delete(KingStudManager kingStudManager, Document doc)
        {
            try
            {
                if (kingStudManager != null)
                {
                    Delete(kingStudManager.LeftStuds, doc);
                    Delete(kingStudManager.RightStuds, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// Both sides are cleared. A null manager is skipped. The joined-opening code also uses
        /// this overload.
        /// </summary>
        public static void Delete(TrimmerStudManager trimmerStudManager, Document doc)
        {
            try
            {
                if (trimmerStudManager != null)
                {
                    Delete(trimmerStudManager.LeftStuds, doc);
                    Delete(trimmerStudManager.RightStuds, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// Only the CrippleRidges list is deleted.
        /// </summary>
        public static void Delete(TopRidgeCrippleManager crippleRidgeManager, Document doc)
        {
            try
            {
                if (crippleRidgeManager != null)
                {
                    Delete(crippleRidgeManager.CrippleRidges, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// A sill owns its beams through its BottomSegment, so only that segment is cleared.
        /// </summary>
        public static void Delete(OpeningSill openingSill, Document doc)
        {
            try
            {
                if (openingSill != null)
                {
                    Delete(openingSill.BottomSegment, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// A null segment is skipped. A null ProfileCurve throws and is swallowed.
        /// </summary>
        static void Delete(BottomFrameOpeningSegment bottomFrameOpeningSegment, Document doc)
        {
            try
            {
                if (bottomFrameOpeningSegment != null)
                {
                    bottomFrameOpeningSegment.ProfileCurve.RemoveAllBeams(doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// A header owns its beams through its TopSegment, so only that segment is cleared.
        /// </summary>
        public static void Delete(OpeningHeader openingHeader, Document doc)
        {
            try
            {
                if (openingHeader != null)
                {
                    Delete(openingHeader.TopSegment, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// A null segment is skipped. A null ProfileCurve throws and is swallowed.
        /// </summary>
        static void Delete(TopFrameOpeningSegment topFrameOpeningSegment, Document doc)
        {
            try
            {
                if (topFrameOpeningSegment != null)
                {
                    topFrameOpeningSegment.ProfileCurve.RemoveAllBeams(doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// Null groups are skipped and a null list is swallowed. Each group clears its Segments
        /// list.
        /// </summary>
        static void Delete(List<VerticalFrameSegmentGroup> verticalSegmentGroup, Document doc)
        {
            try
            {
                foreach (var vsg in verticalSegmentGroup)
                {
                    if (vsg != null)
                    {
                        Delete(vsg, doc);
                    }
                }
            }
            catch { }
        }

        static void Delete(VerticalFrameSegmentGroup vsg, Document doc)
        {
            try
            {
                if (vsg != null)
                {
                    Delete(vsg.Segments, doc);
                }
            }
            catch { }
        }

        /// <summary>
        /// A null list is skipped. Each segment's own null check covers null entries.
        /// </summary>
        static void Delete(List<VerticalFrameSegment> verticalSegments, Document doc)
        {
            try
            {
                if (verticalSegments != null)
                {
                    foreach (var vs in verticalSegments)
                    {
                        Delete(vs, doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// A null list is skipped. The single-segment overload has no try, so an exception ends the
        /// loop here.
        /// </summary>
        public static void Delete(List<HorizontalFrameSegment> horizontalSegments, Document doc)
        {
            try
            {
                if (horizontalSegments != null)
                {
                    foreach (var hs in horizontalSegments)
                    {
                        Delete(hs, doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Has no try, so an exception from RemoveAllBeams propagates to the caller.
        /// </summary>
        static void Delete(HorizontalFrameSegment segment, Document doc)
        {
            if (segment != null && segment.ProfileCurve != null)
                segment.ProfileCurve.RemoveAllBeams(doc);
        }

        /// <summary>
        /// Public and without a try, so a direct caller receives any exception from RemoveAllBeams.
        /// </summary>
        public static void Delete(VerticalFrameSegment segment, Document doc)
        {
            if (segment?.ProfileCurve != null)
                segment.ProfileCurve.RemoveAllBeams(doc);
        }

        /// <summary>
        /// Null entries and entries without a profile curve are skipped. An exception ends the
        /// loop.
        /// </summary>
        static void Delete(List<EndFrameSegment> verticalSegments, Document doc)
        {
            try
            {
                if (verticalSegments != null)
                {
                    foreach (var vs in verticalSegments)
                    {
                        if (vs != null && vs.ProfileCurve != null)
                        {
                            vs.ProfileCurve.RemoveAllBeams(doc);
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Null segments and null curves are skipped through the null-conditional calls. An
        /// exception from RemoveAllBeams ends the loop and leaves the remaining segments.
        /// </summary>
        public static void Delete(List<ProfileSegment> segments, Document doc)
        {
            try
            {
                if (segments != null)
                {
                    foreach (var s in segments)
                    {
                        s?.ProfileCurve?.RemoveAllBeams(doc);
                    }
                }
            }
            catch { }
        }
    }
}
