/*
 * Refits the members of the stud blocks a user added to a frame. For each block beam it computes a
 * new line from the block's segment. It deletes the beam when no line comes back or the line
 * leaves the frame polygon, and otherwise moves the beam onto the new line.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.Bounding;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock
{
    /// <summary>
    /// Updates the stud blocks added to a frame by the user: each member of a block is fitted
    /// again between the plates along its own line; a member whose fitted line leaves the frame's
    /// outline is deleted.
    /// </summary>
    public class AdditionalBlockUpdater
    {
        private readonly WallFramingManager _frameManager;
        private readonly FramePolygon _framePolygon;

        public AdditionalBlockUpdater(WallFramingManager frameManager, FramePolygon framePolygon)
        {
            _frameManager = frameManager;
            _framePolygon = framePolygon;
        }

        public void Update()
        {
            TotalFrame frame = _frameManager.Frame;
            Document doc = _frameManager.FrameHost.Document;
            var blocks = frame.AdditionalElementsManager?.AdditionalVerticalBlocksManager?.Blocks;
            if (blocks == null)
            {
                return;
            }
            // An unset DissallowJoins counts as false when it is passed to AssignLocationCurve
            // below.
            bool disallowJoins = frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins ?? false;
            // Blocks with no created segment, profile curve or beam list are skipped.
            foreach (var segment in blocks.Where(x => x?.CreatedSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                         .Select(x => x.CreatedSegment))
            {
                var framingBeams = segment.ProfileCurve.FramingBeamsMngr.FramingBeams;
                // A copy is iterated because deleted beams are removed from framingBeams inside
                // the loop.
                foreach (FramingBeam framingBeam in framingBeams.ToList())
                {
                    var beam = framingBeam.GetBeam(doc) as FamilyInstance;
                    // Beams missing from the document, locked, or not on a straight line are left
                    // untouched.
                    if (beam == null || BeamCreator.IsBeamLocked(beam) || !(beam.Location is LocationCurve location) || !(location.Curve is Line line))
                    {
                        continue;
                    }
                    // The beam's current line is refitted using the frame's top and bottom profile
                    // segment lookups.
                    Line fitted = segment.GetInsertCurve(_frameManager.DatumPlane, doc, frame,
                        uid => frame.SearchTopProfileSegment(uid), uid => frame.SearchBottomProfileSegment(uid),
                        c: line, findIntersections: true);
                    // With no polygon, only a null fit deletes the beam; its record is dropped
                    // too, so the list never names a deleted element.
                    if (fitted == null || (_framePolygon != null && !_framePolygon.IsInside(fitted)))
                    {
                        doc.Delete(beam.Id);
                        framingBeams.Remove(framingBeam);
                        continue;
                    }
                    beam.AssignLocationCurve(fitted, beam.Symbol, segment.ProfileCurve.FramingBeamsMngr, disallowJoins);
                }
            }
        }
    }
}
