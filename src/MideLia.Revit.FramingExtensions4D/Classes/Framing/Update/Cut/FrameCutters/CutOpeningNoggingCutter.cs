/*
 * Cuts a frame's nogging beams against the frame's other beams, one nogging manager at a time, and
 * returns every nogging beam it gathered. For each manager it may fetch the frame's opening
 * elements, and in the steel tool it zeroes the beam end extensions. It then forces the connection
 * block items to the OtherElementsCutsBridgingElement cut type and runs a double-cut-settings
 * cutter for each segment. The block settings are written before the segment loop, so every
 * segment cutter sees the forced type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.CollectionExtensions;
using Autodesk.Revit.DB;
using A=MideLia.CollectionExtensions.EnumerableExtensions;
using MideLia.ElementUtils.CutUtils;
using MideLia.ElementUtils;
using MideLia.Revit.SortAndCope.Utilities;


namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.FrameCutters
{
    public class CutOpeningNoggingCutter
    {
        private readonly TotalFrame _frame;

        private readonly Document _doc;

        /// <summary>
        /// These are the beams the noggings are cut against, and the same list is given to every
        /// segment's cutter.
        /// </summary>
        private readonly List<FamilyInstance> _allFrameBeamsToCutAgainstNoggings;

        public CutOpeningNoggingCutter(TotalFrame frame,
            Document doc, List<FamilyInstance> 
                allFrameBeamsToCutAgainstNoggings)
        {
            _frame = frame;
            _doc = doc;
            _allFrameBeamsToCutAgainstNoggings = allFrameBeamsToCutAgainstNoggings;
        }

        /// <summary>
        /// Collects the beams returned for each manager. A manager that is null or has no beams
        /// adds nothing, so a frame without noggings yields an empty list.
        /// </summary>
        public List<FamilyInstance> Cut()
        {
            var nogBeamsCut = new List<FamilyInstance>();
            var nmss =
                _frame.GetNoggingManagers();

            foreach (var nm in nmss)
            {
                nogBeamsCut.AddRange(CutNoggingBeams(nm));
            }

            return nogBeamsCut;

        }

        private List<FamilyInstance>
            CutNoggingBeams(NoggingsManager nm)
        {
            List<FamilyInstance> nogBeams = new List<FamilyInstance>();
            if (nm != null)
            {
                nogBeams = nm.GetAllBeams(_doc);
                if (nogBeams.Any())
                {
                    // Stays null when the CUT_NOGGINGS_WITH_OPENIGN setting is off or the fetch
                    // throws; in that case null is passed to every segment cutter as the
                    // void-cutting list.
                    List<FamilyInstance> openings = null;

                    if (GLOBAL_SETTINGS.CUT_NOGGINGS_WITH_OPENIGN)
                    {
                        try
                        {
                            openings = _frame.GetFrameOpeningElements(_doc); 
                        }
                        catch 
                        {

                        }
                    }

                    try
                    {
                        // Start and end extensions are cleared and the document is regenerated
                        // before any cutting, so the cutters work on the beams without extensions.
                        if (GLOBAL_STATE.IsSteelTool())
                        {
                            nogBeams.ForEach(x =>
                            {
                                x.SetStartExtension(0.0d);
                            });

                            nogBeams.ForEach(x =>
                            {
                                x.SetEndExtension(0.0d);
                            });

                            _doc.RegenerateDocument();
                        }
                    }
                    catch (Exception e)
                    {
                        
                    }
                    try
                    {
                        // Both CutEndsType and CutType of each block item are set on the
                        // definition reached through nm.Settings before any segment is cut.
                        var block = nm.Settings.Block.Block.Definition;
                        if (block != null)
                        {
                            block.Items.ForEachExt(x =>
                            {
                                x.JoinItemDefinition.CutSettings.CutEndsType = x.JoinItemDefinition.CutSettings.CutType =
                                    BridgingCutType.OtherElementsCutsBridgingElement;
                            });
                        }
                    }
                    catch
                    {

                    }
                    foreach (var segment in nm.GetAllSegments())
                    {
                        // Each segment's own beams become the connection beams, and a new cutter
                        // is built for each segment with the same frame beams and openings.
                        var allBeamsIntersected =
                            segment.GetAllBeams(_doc);

                        

                        var cutter = CustomConnectionCutterDoubleCutSettingsFactory.Create(nm.Settings.Block.Block,
                            allBeamsIntersected, _allFrameBeamsToCutAgainstNoggings,
                            openings);

                        cutter.Cut();
                    }
                }
            }

            return nogBeams;
        }
    }
}
