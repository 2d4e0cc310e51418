/*
 * Copes and cuts the framing members around each wall opening in a Revit frame. It does this
 * either in the static UpdateOpeningCoping pass or, for wood frames that use formulas, by handing
 * the work to CustomJoinOpeningHorizontalCutter. For each opening the pass gathers target lists:
 * plates, headers, top support headers, sills, their frame beams, and the same kinds of beams from
 * every opening in the frame. It then copes king-side beams, king studs and trimmers against those
 * lists through TotalFrame.CopeBeamsNEW and NewCopingUtilities. Several lists are rebuilt between
 * passes, so the order of the passes decides which targets each group is cut against.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Trimmer;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameExtensions;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Misc;
using MideLia.Revit.FramingExtensions4D.Frame.FrameElements.Opening;
using MideLia.Revit.SortAndCope.Utilities;
using Autodesk.Revit.DB;
using Ac.Extensions.LinqExtensions;
using Ac.Products.Licence;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut
{
    /// <summary>
    /// Holds a frame, its document and the cut settings for one cutting run. The coping work itself
    /// is done by the static members, which take everything as arguments.
    /// </summary>
    public class OpeningCutter
    {
        private TotalFrame _frame;

        private Document _doc;


        /// <summary>
        /// True when the run comes from the explicit cut command rather than a normal frame update.
        /// </summary>
        private bool _cutCommand;

        private double _copingDistance;

        /// <summary>
        /// Reads the coping distance from the tool settings once. A later change to the settings is
        /// therefore not seen through this instance.
        /// </summary>
        public OpeningCutter(TotalFrame frame, Document doc, bool cutCommand = false)
        {
            _cutCommand = cutCommand;
            _doc = doc;
            _frame = frame;

            _copingDistance = _frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;
        }
        
        /// <summary>
        /// Entry point for recoping all openings of a frame. Work is applied directly to the Revit
        /// document through the coping utilities, opening by opening, in the order of
        /// frame.FrameOpenings.
        /// </summary>
        public static void UpdateOpeningCoping(TotalFrame frame, Document doc, bool cutCommand = false)
        {
            // Any exception raised below is caught and discarded. The caller gets no failure
            // signal, and openings after the failing one are not processed.
            try
            {
                // The cut command forces cutting even when the setting is off. For example,
                // CutBeams false with cutCommand true gives cutBeams true and justCoping false.
                var cutBeams = frame.CommonWallFrameInfo.ToolsSettings.CutBeams || cutCommand;
                var justCoping = !cutBeams;

           
                //recuts the header as it does the framing
                if (!cutBeams && GLOBAL_STATE.IsWoodTool())
                {
                    if (!cutBeams)
                    {
                        // With formulas enabled, the headers are handled by
                        // CustomJoinOpeningHorizontalCutter further down, so this pre-pass is
                        // skipped.
                        if (frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                        {
                            //no need to recut it
                        }
                        else
                        {
                            var isSteelFrame = GLOBAL_STATE.IsSteelTool();
                            //Do it always as the correct studs cutting will be later
                            foreach (var frameOpening in frame.FrameOpenings)
                            {
                                // Only openings that have top support headers take part in this
                                // coping-only pre-pass.
                                var topSupportBeams = frameOpening.GetTopSupportHeaderBeams(doc);
                                if (topSupportBeams.Any())
                                {
                                    var allBeams = frameOpening.GetAllBeams(doc).ToList();
                                    // Removes the top support headers from the target list by
                                    // element id, so no top support header is coped against itself
                                    // or against another top support header.
                                    allBeams.RemoveAll(x => topSupportBeams.Any(y => y.Id == x.Id));
                                    foreach (var topSupportBeam in topSupportBeams)
                                    {
                                        // allBeams is passed by ref and may be altered by the
                                        // call. The same list is reused for every top support
                                        // header of this opening.
                                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, topSupportBeam, isSteelFrame, 0, ref allBeams, true, false, false, true);
                                    }
                                }
                            }
                        }
                    }
                }


                // Wood frames with formulas take a separate path that does both coping and
                // cutting, and the rest of the method is skipped.
                if (!cutBeams && frame.CommonWallFrameInfo.ToolsSettings.EnableFormulasForWoodElements)
                {
                    //does coping and cutting for wood 
                    new CustomJoinOpeningHorizontalCutter(frame, doc).Cut();
                    return;
                }

                if (cutBeams)
                {
                    var empty = new List<FamilyInstance>();


                    var isSteelFrame = GLOBAL_STATE.IsSteelTool();
                    foreach (var frameOpening in frame.FrameOpenings)
                    {
                        // Siding handling applies only to joined openings in a siding
                        // configuration. In that case the opening's own header and top support
                        // header beams are left out of the target lists.
                        var isJoinedOpening = frameOpening.IsJoinedOpening();
                        var ss = frame.GetConfigurationType().IsSidingConfiguration();
                        var siding = isJoinedOpening && ss;
                        if (siding && justCoping)
                        {
                            return;
                        }
                        
                        var headerTopSupportBeams = frameOpening.GetTopSupportHeaderBeams(doc);


                        if (justCoping && !headerTopSupportBeams.Any())
                        {
                            return;
                        }

                        // The false flag and the frame's ridge beams select the beam set that is
                        // coped first against the stud and trimmer targets.
                        var kingBeams = frameOpening.GetBeamsForCopingTopBottomTimmerAndCripple(doc, false, frame.GetAllRidgeBeams(doc, frame));

                       

                        var headerSillBeamsNoRoof = new List<FamilyInstance>();
                        var topHeaderSillBeamsNoRoof = new List<FamilyInstance>();

                        var sillBeams = new List<FamilyInstance>();
                        var topSupportHeadersForCheck = new List<FamilyInstance>();
                        if (!justCoping)
                        {
                            // Plate beams for coping. The true argument is also used for the
                            // trimmer plate targets later.
                            headerSillBeamsNoRoof = frame.GetTopBottomPlateBeamsForCoping(doc, true);

                            if (!siding)
                            {
                                topHeaderSillBeamsNoRoof = frameOpening.GetHeaderBeams(doc);
                                topHeaderSillBeamsNoRoof.AddRange(headerTopSupportBeams);
                                topSupportHeadersForCheck.AddRange(headerTopSupportBeams);
                            }

                            // Header frame beams are added even for siding openings, because only
                            // plain headers and top support headers are excluded there.
                            topHeaderSillBeamsNoRoof.AddRange(frameOpening.GetHeaderFrameBeams(doc));

                            sillBeams = frameOpening.GetSillBeams(doc);
                            sillBeams.AddRange(frameOpening.GetSillFrameBeams(doc));
                            // On steel frames the header and sill extensions are reset to zero at
                            // both ends before coping. The document is regenerated so that the
                            // coping calls below work on the updated geometry.
                            if (isSteelFrame)
                            {

                                topHeaderSillBeamsNoRoof.ForEach(x => SortCopeUtilities.SetStartExtension(x, 0));
                                topHeaderSillBeamsNoRoof.ForEach(x => SortCopeUtilities.SetEndExtension(x, 0));

                                sillBeams.ForEach(x => SortCopeUtilities.SetStartExtension(x, 0));
                                sillBeams.ForEach(x => SortCopeUtilities.SetEndExtension(x, 0));
                                DocumentRefreshUtils.RegenerateDocument(doc);
                            }

                        }
                        else
                        {
                            topHeaderSillBeamsNoRoof.AddRange(headerTopSupportBeams);
                            topSupportHeadersForCheck.AddRange(headerTopSupportBeams);
                        }


                        // Stud targets combine the plates, headers and sills gathered above. For
                        // example, 2 plates, 3 headers and 2 sills give 7 targets.
                        var studBeams = new List<FamilyInstance>();
                        studBeams.AddRange(headerSillBeamsNoRoof);

                        studBeams.AddRange(topHeaderSillBeamsNoRoof);
                        studBeams.AddRange(sillBeams);

                        var trimerBeams = new List<FamilyInstance>();

                        // Collects header and sill beams from every opening in the frame,
                        // including the current one. The siding test uses the current opening's
                        // flag for all of them.
                        foreach (var otherOpening in frame.FrameOpenings)
                        {
                            if (!justCoping)
                            {
                                if (!siding)
                                {
                                    trimerBeams.AddRange(otherOpening.GetHeaderBeams(doc));
                                    trimerBeams.AddRange(otherOpening.GetTopSupportHeaderBeams(doc));
                                }

                                trimerBeams.AddRange(otherOpening.GetHeaderFrameBeams(doc));
                                trimerBeams.AddRange(otherOpening.GetSillBeams(doc));
                                trimerBeams.AddRange(otherOpening.GetSillFrameBeams(doc));
                            }
                            else
                            {
                                trimerBeams.AddRange(otherOpening.GetTopSupportHeaderBeams(doc));
                            }
                        }

                        // Tells CopeBeamsNEW to cope only against beams within the bounding box
                        // built from the passed beams.
                        var boundingBoxOnlyFromPassedAllBeams = true;
                        var inverseEndCut = frame.CommonWallFrameInfo.ToolsSettings.InverseTopBottomPlateCut;
                        // With an inverted end cut and plate cutting off, the plates are dropped
                        // as targets. The stud targets become the set returned for the true flag
                        // instead.
                        if (inverseEndCut && !frame.CommonWallFrameInfo.ToolsSettings.CutTopBottomPlates)
                        {
                            headerSillBeamsNoRoof = new List<FamilyInstance>();
                            studBeams = frameOpening.GetBeamsForCopingTopBottomTimmerAndCripple(doc, true, frame.GetAllRidgeBeams(doc, frame));
                        }

                        // The king-side beams also receive the header and sill frame beams as cut
                        // members. The studs of each single header frame are then coped against
                        // that frame's own beams.
                        if (!justCoping)
                        {
                            //cut studs to marry sills
                            kingBeams.AddRange(frameOpening.GetHeaderFrameBeams(doc));
                            if (frameOpening.HeaderFrame != null)
                            {
                                
                                // Replaces the combined list with plain header beams only. Top
                                // support and header frame beams gathered earlier are no longer in
                                // this list for any later pass.
                                topHeaderSillBeamsNoRoof = frameOpening.GetHeaderBeams(doc);
                                var singleHeadersFrames = frameOpening.HeaderFrame.GetSingleHeaderFrames();
                                foreach (var headerSillBeamsNoRoofO in singleHeadersFrames)
                                {
                                    var allBeams = headerSillBeamsNoRoofO.GetAllBeams(doc);
                                    var headerFrameStudBeams = headerSillBeamsNoRoofO.GetHeaderFrameStudBeams(doc);
                                    foreach (var headerFrameStudBeam in headerFrameStudBeams)
                                    {
                                        // First the stud is coped within its own header frame,
                                        // then against the opening's headers. Both lists are
                                        // passed by ref and may be changed.
                                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, headerFrameStudBeam, isSteelFrame, 0, ref allBeams, true);
                                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, headerFrameStudBeam, isSteelFrame, 0, ref topHeaderSillBeamsNoRoof, true);
                                    }
                                }

                                


                            }

                            kingBeams.AddRange(frameOpening.GetSillFrameBeams(doc));
                            if (frameOpening.SillFrame != null)
                            {
                                // Same narrowing for sills: from here on sillBeams holds only the
                                // opening's sill beams, without sill frame beams.
                                sillBeams = frameOpening.GetSillBeams(doc);
                                var singleHeadersFrames = frameOpening.SillFrame.GetSingleHeaderFrames();
                                foreach (var headerFrame in singleHeadersFrames)
                                {
                                    var allBeams = headerFrame.GetAllBeams(doc);
                                    var headerFrameStudBeams =headerFrame.GetHeaderFrameStudBeams(doc);
                                    foreach (var headerFrameStudBeam in headerFrameStudBeams)
                                    {
                                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, headerFrameStudBeam, isSteelFrame, 0, ref allBeams, true);
                                        NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, headerFrameStudBeam, isSteelFrame, 0, ref sillBeams, true);
                                    }
                                }
                            }
                        }

                        
                        var copingDistance = frame.CommonWallFrameInfo.ToolsSettings.CopingDistance;


                        // The cut command runs a single pass against the stud targets, the
                        // normal update two, one against the studs and one against the trimmer
                        // targets; the second always uses an inverted end cut. Those two passes
                        // cope only against the beams in the king's box.
                        if (!cutCommand)
                        {
                            frame.CopeBeamsNEW(doc, kingBeams, copingDistance, cutBeams, studBeams, false, true,
                                empty, true, false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut, isSteelFrame);
                            frame.CopeBeamsNEW(doc, kingBeams, copingDistance, cutBeams, trimerBeams, false, true,
                                empty, true, false, boundingBoxOnlyFromPassedAllBeams, true, isSteelFrame);
                        }

                        else
                        {
                            frame.CopeBeamsNEW(doc, kingBeams, copingDistance, cutCommand, studBeams, true, false,
                                empty, true, false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut, isSteelFrame);
                        }

                        // After the first passes, the trimmer targets are merged into the stud
                        // targets. The result is appended to the plate list, which becomes the
                        // target list for the king beams.
                        studBeams.AddRange(trimerBeams);

                        // Switches from the coping beam set to the opening's actual king beams for
                        // the next pass.
                        kingBeams = frameOpening.GetKingBeams(doc);

                        headerSillBeamsNoRoof.AddRange(studBeams);



                        // For an inverted end cut, the king beams are also cut against the
                        // narrowed headers (unless siding) and the narrowed sills. The studBeams
                        // list is cleared.
                        if (inverseEndCut)
                        {
                            studBeams = new List<FamilyInstance>();
                            boundingBoxOnlyFromPassedAllBeams = true;
                            if (!siding)
                            {
                                headerSillBeamsNoRoof.AddRange(topHeaderSillBeamsNoRoof);
                            }

                            headerSillBeamsNoRoof.AddRange(sillBeams);
                        }

                        // Cuts the king beams against everything collected in
                        // headerSillBeamsNoRoof. The call passes false where the earlier passes
                        // passed true.
                        if (kingBeams != null && cutBeams)
                        {
                            frame.CopeBeamsNEW(doc, kingBeams, copingDistance, cutBeams, headerSillBeamsNoRoof, false, false, empty, true, false, boundingBoxOnlyFromPassedAllBeams,
                                inverseEndCut, isSteelFrame);
                        }


                        if (cutBeams)
                        {
                            var studBeams2 = new List<FamilyInstance>();
                            // Joined openings have several trimmer managers, so each one is cut
                            // separately by trimmer type through CutTrimmerManager.
                            if (frameOpening.IsJoinedOpening())
                            {
                                // A copy of the narrowed header list is used, and siding openings
                                // get an empty list. Their trimmers are therefore not cut against
                                // headers, only against plates, top support headers and sills.
                                var cutAgainstHeaders = topHeaderSillBeamsNoRoof.ToList();
                                if (siding)
                                {
                                    cutAgainstHeaders = new List<FamilyInstance>();
                                }
                                // Plate beams are fetched again here, so the list emptied earlier
                                // under the inverted end cut does not affect the trimmer targets.
                                var plateBeams = frame.GetTopBottomPlateBeamsForCoping(doc, true);
                                CutTrimmerManager(frameOpening.JoinedOpening.LeftTrimmerManager, cutAgainstHeaders, sillBeams, plateBeams, empty, 
                                    topSupportHeadersForCheck, doc, frame, inverseEndCut, cutBeams, boundingBoxOnlyFromPassedAllBeams, isSteelFrame);
                                CutTrimmerManager(frameOpening.JoinedOpening.RightTrimmerManager, cutAgainstHeaders, sillBeams, plateBeams, empty, 
                                    topSupportHeadersForCheck, doc, frame, inverseEndCut, cutBeams, boundingBoxOnlyFromPassedAllBeams, isSteelFrame);
                                // Each additional manager contributes four trimmer managers (Left,
                                // Middle, Right and RotatedCenter), and all four are cut with the
                                // same targets.
                                frameOpening.JoinedOpening.OtherTrimmerManagers.ForEach(
                                    x =>
                                    {

                                        CutTrimmerManager(x.Left, cutAgainstHeaders, sillBeams, plateBeams, empty,
                                            topSupportHeadersForCheck, doc, frame, inverseEndCut, cutBeams, boundingBoxOnlyFromPassedAllBeams, isSteelFrame);
                                        CutTrimmerManager(x.Middle, cutAgainstHeaders, sillBeams, plateBeams, empty,
                                            topSupportHeadersForCheck, doc, frame, inverseEndCut, cutBeams, boundingBoxOnlyFromPassedAllBeams, isSteelFrame);
                                        CutTrimmerManager(x.Right, cutAgainstHeaders, sillBeams, plateBeams, empty,
                                            topSupportHeadersForCheck, doc, frame, inverseEndCut, cutBeams, boundingBoxOnlyFromPassedAllBeams, isSteelFrame);

                                        CutTrimmerManager(x.RotatedCenter, cutAgainstHeaders, sillBeams, plateBeams, empty,
                                            topSupportHeadersForCheck, doc, frame, inverseEndCut, cutBeams, boundingBoxOnlyFromPassedAllBeams, isSteelFrame);
                                    });
                                
                                
                                
                            }
                            else
                            {
                                // Plain openings cut their trimmers in one pass against plates,
                                // headers and sills together.
                                var trimerBeamsIn = frameOpening.GetTrimerBeams(doc);

                                studBeams2.AddRange(headerSillBeamsNoRoof);
                                studBeams2.AddRange(topHeaderSillBeamsNoRoof);
                                studBeams2.AddRange(sillBeams);

                                // With an inverted end cut the trimmers get no target beams at
                                // all. The inverted cut is then left to the flag passed to
                                // CopeBeamsNEW.
                                if (inverseEndCut)
                                {
                                    studBeams2 = new List<FamilyInstance>();
                                }
                                 frame.CopeBeamsNEW(doc, trimerBeamsIn, copingDistance, cutBeams, studBeams2, false, false, 
                                    empty, true, false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut, isSteelFrame);
                                
                            }
                        }
                    }
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Cuts the trimmers of one manager, grouped by trimmer type, so that each type is cut only
        /// against the beams it meets. noggingBeams is passed through to CopeBeamsNEW unchanged.
        /// </summary>
        private static void CutTrimmerManager(SingleTrimmerStudManager trimmerManager,List<FamilyInstance> headerBeams,
            List<FamilyInstance> sillBeams,List<FamilyInstance> topBottomBeams, List<FamilyInstance> noggingBeams,
            List<FamilyInstance> topSupportHeaders,
            Document doc, TotalFrame totalWallFrame, bool inverseEndCut, bool cutBeams, bool boundingBoxOnlyFromPassedAllBeams,bool isSteelFrame)
        {
            // Only trimmers on the current layer are used. Each entry pairs the trimmer beam with
            // data whose nested TrimmerData gives its type.
            var beamsAndFraming = trimmerManager.GetAllBeamsAndFramingBeamsOnlyCurrentLayer(doc);
            // Example: three trimmers, two of type SillToHeader and one of type SillToTopFrame,
            // form two groups that are coped in two separate calls.
            var byType = beamsAndFraming.GroupBy(x => x.Item2.Item2.TrimmerData.TrimmerType).Select(x =>
                new
                {
                    x.Key,
                    Trimmers = x.Select(y => y.Item1).ToList()
                }).ToList();

            foreach (var t in byType)
            {
                // Every group is cut against the plates and the top support headers. A fresh list
                // is built per group, so additions for one type do not carry over to the next.
                var cutAgainst = new List<FamilyInstance>();
                cutAgainst.AddRange(topBottomBeams);
                cutAgainst.AddRange(topSupportHeaders);
                var beams = t.Trimmers;
                {
                    // Type-specific targets are added only without an inverted end cut. For
                    // example, with 2 plates, 1 top support header, 3 headers and 2 sills, a
                    // SillToHeader group gets 8 targets and a SillToTopFrame group gets 5. Types
                    // not listed in the switch keep the plates and top support headers only.
                    if (!inverseEndCut)
                    {
                        switch (t.Key)
                        {
                            case TrimmerType.BottomFrameToHeader:
                                cutAgainst.AddRange(headerBeams);
                                break;
                            case TrimmerType.SillToHeader:
                                cutAgainst.AddRange(headerBeams);
                                cutAgainst.AddRange(sillBeams);
                                break;
                            case TrimmerType.SillToTopFrame:
                                cutAgainst.AddRange(sillBeams);
                                break;
                            case TrimmerType.SplittedSillToHeader:
                                cutAgainst.AddRange(headerBeams);
                                break;
                            case TrimmerType.SillToSplittedHeader:
                                cutAgainst.AddRange(sillBeams);
                                break;
                            default:
                                break;
                        }
                    }
                    
                }

                // Uses the coping distance read from the frame's current settings rather than one
                // passed in.
                if (beams.Count > 0)
                {
                    totalWallFrame.CopeBeamsNEW(doc, beams, totalWallFrame.CommonWallFrameInfo.ToolsSettings.CopingDistance, cutBeams, cutAgainst, false, false,
                        noggingBeams, true, false, boundingBoxOnlyFromPassedAllBeams, inverseEndCut, isSteelFrame);
                }
            }



        }


        


    }


    
}
