/*
 * Tracks how many sub-plates of a bottom segment run uncut through an opening, and manages the
 * framing beams of the segment's uncut segment against that count. IsUncutByOpeningPlate compares
 * a sub-plate index to the count. InitializeBottomUncut pads the uncut segment's beam list up to
 * the count, and IfExistsDeleteUncutSegmentSubPlate removes beams from a given index to the end.
 */
using MideLia.BimCore.Common.Json;
using MideLia.CommonControls.MBoxExV07;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.MenuBuilder;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public class UncutPlatesThroughOpeningManager
    {
    }

    public class UncutPlatesThroughOpeningSettings
    {
        private int CountOfUncutPlatesThroughOpening;

        public UncutPlatesThroughOpeningSettings(int countOfUncutPlatesThroughOpening)
        {
            CountOfUncutPlatesThroughOpening = countOfUncutPlatesThroughOpening;
        }

        /// <summary>
        /// True only for indices below the count when the segment has an uncut segment. For
        /// example, with a count of 2, indices 0 and 1 qualify and index 2 does not.
        /// </summary>
        public bool IsUncutByOpeningPlate(int plateSubNumber, ProfileSegment bottomSegment)
        {
            return plateSubNumber < CountOfUncutPlatesThroughOpening
                && bottomSegment.UnCutSegment != null;
        }

        /// <summary>
        /// Walks from the last beam down to beamIndex. If beamIndex is at or past the count,
        /// nothing is removed. A missing uncut segment or beam manager is skipped.
        /// </summary>
        public void IfExistsDeleteUncutSegmentSubPlate(ProfileSegment segment, int beamIndex, Document doc)
        {
            try
            {
                if (segment.UnCutSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams != null)
                {
                    for (int i = segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count - 1; i >= beamIndex; i--)
                    {
                        segment.UnCutSegment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams[i].RemoveAll(doc);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Needs a non-null uncut segment, profile curve and beam manager. An empty list always
        /// gets one beam, even when the count is 0. After that, beams are added until the count is
        /// reached, so a count of 3 with 1 beam adds 2.
        /// </summary>
        public void InitializeBottomUncut(ProfileSegment segment, Document doc)
        {
            if (segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count == 0)
                segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);

            while (segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.FramingBeams.Count < CountOfUncutPlatesThroughOpening)
                segment.UnCutSegment.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(doc);
        }
    }
}
