/*
 * Builds and adjusts the per-side data used to place bottom plates or bottom pads along a wall
 * frame profile. GetProfileSideData fills host type, slope, the rotate-by-slope flag, beam count
 * and uncut-plate count from the frame's settings.
 * RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope then rewrites the offset for one bottom
 * segment, so it is meant to run on data the first method produced.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Utils.BuildInPlaceHelpers;
using Autodesk.Revit.DB;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services;
using MideLia.Utilities;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Settings;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public static class TmpProfileSideDataUtils
    {
        public static ProfileSideData GetProfileSideData(TotalFrame frame, bool isBottomPad)
        {
            // Starts from the bottom plate block and settings; the rotate-by-slope flag comes from
            // the frame's bottom setting for both plates and pads.
            var plate = new ProfileSideData
            {
                FrameHostType = frame.CommonWallFrameInfo.FrameHostType,
                FrameHostSlope = frame.CommonWallFrameInfo.FrameHostSlope,
                RotateBySlope = frame.IsBottomRotateBySlope(),
                TotalBeamCount = frame.DefaultFrameInfo.BottomPlateSettings.Block.Definition.GetTotalBeamCount(),
                CountOfUncutPlatesThroughOpening = frame.DefaultFrameInfo.BottomPlateSettings.Settings.CountOfUncutPlatesThroughOpening
            };

            // A pad takes its beam count and uncut-plate count from the bottom pad settings and
            // keeps the default Offset; only a plate gets the frame's bottom offset here.
            if (isBottomPad)
            {
                plate.TotalBeamCount = frame.DefaultFrameInfo.BottomPadSettings.Block.Definition.GetTotalBeamCount();
                plate.CountOfUncutPlatesThroughOpening = frame.DefaultFrameInfo.BottomPadSettings.Settings.CountOfUncutPlatesThroughOpening;
            }
            else
            {
                plate.Offset = frame.GetBottomOffset(true);
            }

            return plate;
        }

        public static ProfileSideData RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope(this ProfileSideData profileSideData,
            ProfileSegment bottomSegment,
            TotalFrame frame)
        {
            
            try
            {
                // A null segment leaves the data unchanged. Any exception inside the try is
                // caught, and the data is returned as it stood at that point.
                if (bottomSegment != null)
                {
                    var linedir = bottomSegment.ProfileCurve.GetVector();
                    var recalculatedBottomPlate = BeamCreator.RecalculateBIfNotRotateBySlope(profileSideData.RotateBySlope,
                        frame.CommonWallFrameInfo.FrameV,
                        linedir,
                        profileSideData.GetTotalHeight());


                    // Without rotate-by-slope, the recalculated block height is scaled by
                    // cos(PitchOnZPlane)/cos(Pitch) before it is taken off the bottom offset.
                    // Example: bottom offset 1.0, recalculated height 0.5, Pitch 60° (cos 0.5),
                    // PitchOnZPlane 0° (cos 1) gives 1.0 − 0.5 / 0.5 × 1 = 0.0.
                    if (!profileSideData.RotateBySlope)
                    {
                        profileSideData.Offset = frame.GetBottomOffset(true) -
                            recalculatedBottomPlate / DoubleUtilities.SafeCos(bottomSegment.Pitch) *
                            DoubleUtilities.SafeCos(bottomSegment.PitchOnZPlane);
                    }
                    else
                    {
                        // With rotate-by-slope, the recalculated height is subtracted as it is.
                        profileSideData.Offset = frame.GetBottomOffset(true) - recalculatedBottomPlate;
                    }
                }
            }
            catch
            {
                
            }
            // Returns the same instance it was given, modified in place, so the call can be
            // chained.
            return profileSideData;
        }
    }
}
