/*
 * Cuts a frame's nogging beams against the frame's other beams and, when a global setting allows,
 * against its opening elements. Cut walks each nogging manager from the frame and chooses which
 * beams to cut against: horizontal nogging beams are dropped for horizontal managers.
 * CutNoggingBeams then takes that manager's beams and removes them from the set. It clears their
 * extensions for the steel tool and runs one double-cut per segment. Cut returns the managers'
 * beams, concatenated in manager order.
 */
using System.Collections.Generic;
using System.Linq;
using MideLia.ElementUtils;
using MideLia.EXTENTIONS;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.OpeningWithOptions.Elements;
using MideLia.Revit.FramingExtensions4D.Classes.OpeningWithOptions.Settings;
using MideLia.Revit.Gables4D.Classes.Framing.Query.QueryIJoists;
using MideLia.Revit.SortAndCope.Utilities;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters
{
    public class NoggingCutter
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;
        private readonly List<FamilyInstance> _allFrameBeamsToCutAgainstNoggings;
        /// <summary>
        /// Working list for the current manager, reassigned by Cut before every CutNoggingBeams
        /// call, which reads it; starts as the same list reference as the full set.
        /// </summary>
        private List<FamilyInstance> _allFrameBeamsToCutAgainstNoggingsCurrent;

        public NoggingCutter(TotalFrame frame, Document doc, List<FamilyInstance> allFrameBeamsToCutAgainstNoggings)
        {
            _frame = frame;
            _doc = doc;
            _allFrameBeamsToCutAgainstNoggings = allFrameBeamsToCutAgainstNoggings;
            _allFrameBeamsToCutAgainstNoggingsCurrent = allFrameBeamsToCutAgainstNoggings;
        }

        public List<Autodesk.Revit.DB.FamilyInstance> Cut()
        {
            var results = new List<Autodesk.Revit.DB.FamilyInstance>();
            var allNoggingManagers = _frame.GetNoggingManagers(true, true, false, false);
            foreach (var nm in allNoggingManagers)
            {
                //The same procedure for Horizontal Nogging.But with wall/floor beams that dont breakapart horizontalnognigns
                if (StudTypeUtilities.IsHorizontalNogging(nm.Settings.Settings.StudsType))
                {
                    // Except with the element comparer removes the frame's horizontal nogging
                    // beams and also collapses duplicates in the list.
                    _allFrameBeamsToCutAgainstNoggingsCurrent =
                        _allFrameBeamsToCutAgainstNoggings.Except(_frame.GetHorizontalNoggingBeams(_doc), new ElementComparer<FamilyInstance>()).ToList();
                }
                else
                {
                    // Reset to the full set so filtering done for a previous horizontal manager
                    // does not carry over to this one.
                    _allFrameBeamsToCutAgainstNoggingsCurrent = _allFrameBeamsToCutAgainstNoggings;
                }
                results.AddRange(CutNoggingBeams(nm));
            }

            return results;
        }

        private List<FamilyInstance> CutNoggingBeams(NoggingsManager nm)
        {
            List<FamilyInstance> results = new List<FamilyInstance>();
            if (nm != null)
            {
                // These beams are both what this method returns and the set removed from the
                // cut-against list below.
                results = nm.GetAllBeams(_doc);
                if (results.Any())
                {
                    // Removes the manager's own beams so they are not cut against themselves.
                    var allFrameBeamsToCutAgainstNoggings2 = _allFrameBeamsToCutAgainstNoggingsCurrent.Except(results, new ElementComparer<FamilyInstance>()).ToList();

                    //Yet again in case of attaching to topplate I should cut only agains non horizontalnogignbeams
                    if (nm.Settings.Settings.Array1.AttachToTopBottomPlateSide ||
                        nm.Settings.Settings.Array2.AttachToTopBottomPlateSide)
                    {
                        // When either array attaches to a top or bottom plate side, horizontal
                        // nogging beams are also excluded, whatever the manager's own type.
                        allFrameBeamsToCutAgainstNoggings2 = allFrameBeamsToCutAgainstNoggings2
                            .Except(_frame.GetHorizontalNoggingBeams(_doc), new ElementComparer<FamilyInstance>())
                            .ToList();
                    }

                    // Runs before the segment cuts, so cutting sees beams with zero extensions
                    // when the steel tool is active.
                    NullifyExtensionsIfSteelTool(results);

                    //Get all openings element to cut agains
                    var openingElementsToCutWithVoid = GetOpeningElementsToCutWithVoid(_frame, _doc);

                    // Each segment gets its own cutter over its own beams, sharing the same
                    // cut-against list and openings.
                    foreach (var hfs in nm.GetAllSegments())
                    {
                        var cutBeams = hfs.GetAllBeams(_doc);

                        new CustomConnectionDoubleCutSettingsCutterWithSplitBeams(
                                _doc,
                                nm.Settings.Block.Block,
                                hfs.ProfileCurve.FramingBeamsMngr.FramingBeams,
                                cutBeams,
                                allFrameBeamsToCutAgainstNoggings2,
                                openingElementsToCutWithVoid,
                                false)
                            .Cut();
                    }
                }
            }
            // Empty list when nm is null or has no beams; no cutting happens then.
            return results;
        }

        public static List<FamilyInstance> GetOpeningElementsToCutWithVoid(TotalFrame frame, Document doc)
        {
            // Stays null when the setting is off or frame is null, and that null is passed
            // straight to the cutter.
            List<FamilyInstance> result = null;
            if (GLOBAL_SETTINGS.CUT_NOGGINGS_WITH_OPENIGN && frame != null)
            {
                result = frame.GetFrameOpeningElements(doc);
            }
            return result;
        }

        public static void NullifyExtensionsIfSteelTool(List<FamilyInstance> beams)
        {
            //I Need to nullify all extensions
            try
            {
                // Any exception, including a null beams list, is swallowed; on an empty list
                // FirstOrDefault yields null, so a null document is passed to the regenerate call.
                if (GLOBAL_STATE.IsSteelTool())
                {
                    beams.ForEach(x => x.SetStartExtension(0.0));
                    beams.ForEach(x => x.SetEndExtension(0.0));
                    DocumentRefreshUtils.RegenerateDocument(beams?.FirstOrDefault()?.Document);
                }
            }
            catch
            {
                //ignored
            }
        }

    }
}
