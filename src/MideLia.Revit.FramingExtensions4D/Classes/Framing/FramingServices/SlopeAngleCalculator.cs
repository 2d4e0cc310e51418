/*
 * Computes slope angles for framing beams and writes them as beam parameters for roof and floor
 * hosts, with work gated on the global frame host type not being a wall frame. The document-level
 * entry gathers the frame's beams and uses each beam's membership in bottom plate/pad and top
 * plate/cover plate segments to decide whether T-angle parameters are written. Per-beam writing
 * derives a signed slope from the beam's location vector and picks start/end cut angles from the
 * frame's top and bottom rotate-by-slope settings. After the slope pass, Z deltas are applied and
 * a StartEndAngleIntersectionCalculator is built from the frame and host document to recalculate
 * start/end slopes.
 */
using System.Collections.Generic;
using System.Linq;

using MideLia.Geometry;
using AngleUtils = MideLia.Geometry.AngleUtils;
using System.Windows.Forms;
using Autodesk.Revit.DB;


using MideLia.ElementUtils;

using MideLia.Revit.UnitUtilities;
using MideLia.GeometryExtensions;
using MideLia.ElementExtentions;
using MideLia.Repository;
using MideLia.BimCore;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Contract.Data.External;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Analytical;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.SheathingPanels;
using MideLia.Revit.FramingExtensions4D.Classes.Features.Common.Framing.FramingLayout;
using MideLia.Revit.FramingExtensions4D.Classes.Features.FramingLayout;

using MideLia.Revit.FramingExtensions4D.Classes.Features.Common.Settings;
using MideLia.Revit.FramingExtensions4D.Classes.Features.Settings.InsidePane;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

using MideLia.CompoundStructureExtensions;
using Autodesk.Revit.DB.Structure;

using Autodesk.Revit.UI;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    public static class SlopeAngleCalculator
    {
        /// <summary>
        /// Any exception in the beam pass is swallowed, so the delta-Z setting and start/end
        /// recalculation below run whether the slope pass succeeded, failed or was skipped for wall
        /// frames; failures in those later calls still propagate.
        /// </summary>
        public static void SetSlopeWithGround(WallFramingManager frameManager, Document doc)
        {
            try
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                {
                    TotalFrame frame = frameManager.Frame;
                    List<FamilyInstance> beams = frame.GetAllFrameBeams(doc, true);
                    SetSlopeWithGround(frameManager, beams);
                }

            }
            catch { }
            MideLia.Revit.FramingExtensions4D.Classes.Features.SlopedRoof.DeltaZ.DeltaZFromProjectPersistedPoint.GetDeltaZSetter(frameManager, doc).SetZDeltas();

            //so, here we should start recalculating gap line data again
            StartEndAngleIntersectionCalculator sec = new StartEndAngleIntersectionCalculator(frameManager.Frame, frameManager.FrameHost.Document);
            sec.ReacalculateStartEndSlopesForRoofsFloors();
        }

        /// <summary>
        /// Beams whose location curve yields no vector are skipped, and any exception stops the
        /// remaining beams silently.
        /// </summary>
        public static void SetSlopeWithGround(WallFramingManager frameManager, List<FamilyInstance> beams)
        {
            try
            {
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                {
                    TotalFrame frame = frameManager.Frame;

                    //Here we need to point out to beams as horizontal which lay on slope surface
                    foreach (FamilyInstance beam in beams)
                    {
                        XYZ elemVec = beam.GetVectorOfElementLocationCurve();
                        if (elemVec != null)
                        {
                            bool allWriteTAngles = true;
                            // A beam matches a segment when any framing beam on the segment's
                            // profile curve carries its UniqueId; null segments or profile curves
                            // make the ?. chain yield null, which fails the == true test and
                            // counts as no match.
                            bool inBottomPlates = frame.GetBottomPlateSegments(true).Any(seg => seg?.ProfileCurve?.GetAllFramingBeams().Any(y => y.UID == beam.UniqueId) == true);
                            bool inTopPads = frame.GetBottomPadSegments().Any(seg => seg?.ProfileCurve?.GetAllFramingBeams().Any(y => y.UID == beam.UniqueId) == true);

                            // Bottom membership is checked before top membership, so a beam found
                            // in both kinds of segment ends up with the top rule.
                            if (inBottomPlates || inTopPads)
                            {
                                // Rotating the bottom by slope turns T-angle writing off, which
                                // makes the writer zero the T-angle parameters instead.
                                allWriteTAngles = !frame.IsBottomRotateBySlope();
                            }

                            bool inTopPlates = frame.GetTopPlateSegments().Any(seg => seg?.ProfileCurve?.GetAllFramingBeams().Any(y => y.UID == beam.UniqueId) == true);
                            bool inCoverPads = frame.GetTopCoverPlateSegments().Any(seg => seg?.ProfileCurve?.GetAllFramingBeams().Any(y => y.UID == beam.UniqueId) == true);

                            if (inTopPlates || inCoverPads)
                            {
                                allWriteTAngles = !frame.IsTopRotateBySlope();

                            }
                            WriteSlopeWithGroundAndTAngles(beam, frame, frameManager.FrameHost, elemVec, allWriteTAngles);

                        }
                    }
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes the slope with ground and t angles.
        /// </summary>
        /// <param name="beam">The beam.</param>
        /// <param name="frame">The frame.</param>
        public static void WriteSlopeWithGroundAndTAngles(Element beam, TotalFrame frame, FramingHost frameHost, bool writeTAngles)
        {
            // Public entry that derives the vector itself; a beam without a location-curve vector
            // leaves elemVec null for the private overload.
            XYZ elemVec = beam.GetVectorOfElementLocationCurve();
            WriteSlopeWithGroundAndTAngles(beam, frame, frameHost, elemVec, writeTAngles);
        }

        private static void WriteSlopeWithGroundAndTAngles(Element beam, TotalFrame frame, FramingHost frameHost, XYZ elemVec, bool writeTAngles)
        {
            // The magnitude is the angle between the beam vector and its horizontal projection; a
            // downward vector flips the sign, so (1,0,-1) compared with (1,0,0) gives the negated
            // 45-degree angle.
            double angleRad = AngleUtils.GetMinAngle(elemVec, elemVec.GetXYZWithZ(0));

            if (elemVec.Z < 0)
            {
                angleRad = -angleRad;
            }

            FramingParameterUtils.SetParameterValue(beam, "Slope_Angle", angleRad);
            // The flat-framing host slope is written whether or not T angles are requested.
            FramingParameterUtils.SetParameterValue(beam, "Slope_Angle_Flat", GetRealFrameHostSlopeWhenFramingFlatHorizontal(frameHost));

            //TANGLE
            if (writeTAngles)
            {
                FramingParameterUtils.SetParameterValue(beam, "#Slope_Angle", frame.CommonWallFrameInfo.FrameHostSlope);
                FramingParameterUtils.SetParameterValue(beam, "#Slope_T_Angle", BeamCreator.GetAnglePerpendicularyWithGround(frame.CommonWallFrameInfo.FrameV, elemVec));

                bool isBottomRotateTrue = frame.IsBottomRotateBySlope();
                bool isTopRotateTrue = frame.IsTopRotateBySlope();

                //NOTE: For Roofs and floor that is not relevant for this method!!!

                double tAngleStart = frame.CommonWallFrameInfo.FrameHostSlope;
                // Start and end both begin at the host slope; each end rotated by slope gets a
                // zero cut angle, so with slope s, top rotated and bottom not, start stays s and
                // end becomes 0, and with both rotated both are 0.
                double tAngleEnd = tAngleStart;

                if (isTopRotateTrue)
                {
                    tAngleEnd = 0;
                }

                if (isBottomRotateTrue)
                {
                    tAngleStart = 0;//this angle show cut angle at rotated bottom for start and end
                }

                FramingParameterUtils.SetParameterValue(beam, "#Slope Angle Start", tAngleStart);
                FramingParameterUtils.SetParameterValue(beam, "#Slope Angle End", tAngleEnd);
            }
            else
            {
                // Only these two are zeroed here; the start and end parameters keep whatever
                // values the beam already had.
                FramingParameterUtils.SetParameterValue(beam, "#Slope_Angle", 0);
                FramingParameterUtils.SetParameterValue(beam, "#Slope_T_Angle", 0);
            }
        }

        /// <summary>
        /// Returns 0 unless the host exists and reports an edited slab shape with horizontal
        /// framing; a null host also gives 0 through the ?. check.
        /// </summary>
        public static double GetRealFrameHostSlopeWhenFramingFlatHorizontal(FramingHost frameHost)
        {
            if (frameHost?.IsSlabShapeEditedAndFrameHorizontally() == true)
            {
                // Bottom faces are excluded from the vector calculation only for this call; the
                // finally block sets the static flag back to true whether the calculation returns
                // or throws.
                HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = false;
                try
                {
                    XYZ hostVec = HostObjectUtilities.GetHostObjectBottomToTopVector(frameHost.ParentHost);
                    // The angle runs from the host vector's horizontal projection to the vector
                    // itself and is returned as computed, with no unit conversion.
                    double angleRad = AngleUtils.GetRealAngle(hostVec.GetXYZWithZ(0), hostVec);
                    double angleDegrees = angleRad;
                    return angleDegrees;
                }
                finally
                {
                    HostObjectUtilities.Is_BottomFaceAllowedInVectorCalculations = true;
                }
            }
            return 0;
        }
    }

    /// <summary>
    /// Keeps the frame and document supplied at construction for the start/end slope recalculation.
    /// </summary>
    public class StartEndAngleIntersectionCalculator
    {
        private readonly TotalFrame _totalWallFrame;
        private readonly Document _doc;

        public StartEndAngleIntersectionCalculator(TotalFrame totalWallFrame, Document doc)
        {
            _totalWallFrame = totalWallFrame;
            _doc = doc;
        }

        public void ReacalculateStartEndSlopesForRoofsFloors()
        {

            // The frame supplies its horizontal lines paired with beams and segment UIDs, which
            // are then passed to the roof/floor step.
            List<LineBeamAndSegmentUID> horizontalForCalculation = _totalWallFrame.GetHorizontalLinesAndBeams(_doc);

            RecalculateStartEndSlopesFroRoofsAndFloors(horizontalForCalculation);

        }

        private void RecalculateStartEndSlopesFroRoofsAndFloors(List<LineBeamAndSegmentUID> horizontal)
        {
            try
            {
                // Work here is limited to non-wall hosts, and any exception raised inside is
                // swallowed.
                if (GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame)
                {
                    bool curProfile = _totalWallFrame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile;
                }
            }
            catch { }
        }

        /// <summary>
        /// Picks the slope for a member joining a horizontal line: plate-type studs follow their
        /// rotation flag, members on an opening follow that opening's shaft behaviour, and members
        /// with no opening on their segment get the caller's default.
        /// </summary>
        private double GetSlopevalueFromJoiningElement(LineBeamAndSegmentUID joinsToHor, bool bottomRotateBySlope, bool topRotateBySlope, double frameHostSlope, double defaultSlopeValue)
        {
            // Bottom plates (BottomStud) follow the bottom rotation setting, and top studs follow the top
            // rotation setting.
            if (joinsToHor.TypeOfStud == StudType.BottomStud)
            {
                if (bottomRotateBySlope == false)
                {
                    return frameHostSlope;
                }
                else
                {
                    return 0;
                }
            }
            else if (joinsToHor.TypeOfStud == StudType.TopStud)
            {
                if (topRotateBySlope == false)
                {
                    return frameHostSlope;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                //Here we need to find opening on this segment
                FrameOpening fo = FrameOpeningUtils.SearchFrameOpeningBySegmentUid(_totalWallFrame, joinsToHor.SegmentUID);
                // The opening is looked up by the joining member's segment UID; sill-like and
                // header-like studs each ask whether the opening moves vertically on their side.
                if (fo != null)
                {
                    //never mind sil header king stud trim stud, everything that is in the direction of vertical movement of shaft should be returned same slice
                    if (joinsToHor.TypeOfStud.IsSillLikeStud())
                    {
                        // A sill-like stud takes the host slope only when the opening is sill
                        // shaft-like and moves vertically; otherwise its cut is flat at 0.
                        if (fo.IsSillShaftLikeAndMoveVertically())
                            return frameHostSlope;
                        else
                        {
                            return 0;
                        }
                    }
                    else if (joinsToHor.TypeOfStud.IsHeaderLikeStud())
                    {
                        if (fo.IsHeaderShaftLikeAndMoveVertically())
                            return frameHostSlope;
                        else
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        // Any other stud type on the opening, such as king or trim studs, takes
                        // the host slope exactly when the opening is shaft-like.
                        if (fo.OpeningInfo.IsShaftLikeOpening)
                        {
                            return frameHostSlope;
                        }
                        else
                        {
                            return 0;
                        }
                    }
                }
                else
                {
                    // With no opening on the segment there is no rule to apply, so the caller's
                    // defaultSlopeValue is returned unchanged.
                    return defaultSlopeValue;
                }
            }
        }
    }
}
