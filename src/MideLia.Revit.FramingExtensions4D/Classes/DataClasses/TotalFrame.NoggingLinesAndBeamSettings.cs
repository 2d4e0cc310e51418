/*
 * Works out the lines along which noggings are placed on a frame's bottom and top profile segments
 * and beside its studs, and adds the TotalFrame members for splits, extra elements, bracing, pads
 * and covers. The bottom and top helpers build a profile insert-line calculator with zero offset
 * and pick the line type from the frame's plate or beam setup. They can report the beam or corner
 * ridge the line comes from, and they turn the result to run in the frame's start-to-end
 * direction. Failures are swallowed: the bottom helper then yields null, the top helper the
 * segment's oriented profile curve, and the stud helper an empty list. CreateBeamSettings carries
 * rotation and justification options and forwards beam turning to shared config code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.Geometry;
using MideLia.Geometry.Extensions;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.External;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Split;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

public partial class TotalFrame
    {
        #region BottomProfile
        /// <summary>
        /// Создает линию вставки
        /// учитывая балки
        /// Для бобышек
        /// </summary>
        public static Curve GetBottomSegmentLineForNogingsNoBeams(
           WallFramingManager frameManager,
           Document doc,
           ProfileSegment segment,
           TotalFrame totalWallFrame,
           FrameDatumPlane profilePlane,
           bool useZeroOffsetForReal = false)
        {

            // Discards the reference element and the end plane. Callers that need to know which
            // beam or ridge the line came from use the overload below.
            return GetBottomSegmentLineForNogingsNoBeams(
                               out _,
                               out _,
                               frameManager,
                               doc,
                               segment,
                               totalWallFrame,
                               profilePlane,
                               useZeroOffsetForReal);
        }
        /// <summary>
        /// Создает линию вставки
        /// учитывая балки
        /// Для бобышек
        /// </summary>
        public static Curve GetBottomSegmentLineForNogingsNoBeams(
            out Element elementUsedToGenerateCurve,
            out EndLengthen curvePlane,
           WallFramingManager frameManager,
           Document doc,
           ProfileSegment segment,
           TotalFrame frame,
           FrameDatumPlane profilePlane,
           bool useZeroOffsetForReal = false)
        {
            // Both outs are set before any work, so every return path, including the swallowed
            // exceptions, leaves them defined. curvePlane is null when segment is null.
            elementUsedToGenerateCurve = null;
            curvePlane = segment?.CurveFacePlane;
            try
            {
                var leftToRightVector = frame.CommonWallFrameInfo.FrameV;
                // Whether the bottom is rotated by slope decides which pitch is tested later, when
                // looking for a corner ridge.
                bool isBottomRotateBySlope = frame.IsBottomRotateBySlope();
                try
                {
                    Curve insertCurve;
                    // With a zero offset, the line sits exactly on the chosen reference of the
                    // profile, with no shift.
                    var calculator = new BottomProfileInsertLineCalculator(frameManager, 0d);
                    // If the bottom plate block has no beams, the line follows the first beam
                    // bottom reference. If the calculator throws, the segment's own profile line
                    // is used instead, so a line is still produced.
                    if (!frame.DefaultFrameInfo.BottomPlateSettings.Block.HasDefinedBeams())
                    {
                        try
                        {
                            insertCurve = calculator
                                .GetBottomSegmentInsertCurve2(segment, PlateInsertLineType.FirstBeamBottom);
                        }
                        catch
                        {
                            insertCurve = segment.ProfileCurve.GetLine();
                        }
                    }
                    else
                    {
                        // With useZeroOffsetForReal set, the beam case also uses the first beam
                        // bottom line and leaves elementUsedToGenerateCurve null.
                        if (useZeroOffsetForReal)
                        {
                            insertCurve = calculator.GetBottomSegmentInsertCurve2(segment, PlateInsertLineType.FirstBeamBottom);
                        }
                        else
                        {
                            // The segment's last beam is reported as the reference element, while
                            // the line itself runs through the last connectable beam's centre.
                            elementUsedToGenerateCurve = segment.GetAllBeams(doc)
                                .LastOrDefault();
                            insertCurve = calculator.GetBottomSegmentInsertCurve2(
                                     segment,
                                     PlateInsertLineType.LastConnectableBeamCenter
                                     );
                            try
                            {
                                // When the segment has no beam, bottom corner ridges are enabled
                                // and the segment pitch is perpendicular, the corner ridge nearest
                                // the line's midpoint is reported instead. An error here only
                                // loses the reference element, not the line.
                                if (elementUsedToGenerateCurve == null
                                    && frame.GetDefaultFrameInfo().RidgeSettings.IsBottomCornerRidges()
                                    && ProfileSegment.CurrentPitchIsPerpendicular(segment.GetRealPitch(isBottomRotateBySlope, frame.CommonWallFrameInfo.FrameV.BottomToTop)))
                                {
                                    elementUsedToGenerateCurve = frame.GetBottomCornerRidgeClosestTo(insertCurve.GetMiddlePointOfCurve(), doc);
                                }
                            }
                            catch
                            { 
                            }
                        }
                    }

                    // Orients the curve along the frame's start-to-end direction, so bottom lines
                    // from different segments run the same way.
                    insertCurve = insertCurve.MakeCurveGoDirection(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
                    return insertCurve;
                }
                catch
                {
                    // ignored
                }
            }
            catch
            {
                // ignored
            }
            // Reached only when something above threw, so callers must handle a null line.
            return null;
        }
        #endregion
        #region TopProfile
        public static Curve GetTopSegmentLineForNogingsNoBeams(
           WallFramingManager frameManager,
            Document doc,
            ProfileSegment segment,
            TotalFrame totalWallFrame,
            FrameDatumPlane profilePlane,
            bool useZeroOffsetForReal = false)
        {
            // Works like the bottom wrapper, except that frameManager comes first in the full
            // overload's parameter order.
            return GetTopSegmentLineForNogingsNoBeams(
                frameManager,
                out _,
                out _,
                doc,
                segment,
                totalWallFrame,
                profilePlane,
                useZeroOffsetForReal);
        }
        public static Curve GetTopSegmentLineForNogingsNoBeams(
           WallFramingManager frameManager,
            out Element elementUsedToGenerateCurve,
            out EndLengthen curvePlane,
            Document doc,
            ProfileSegment segment,
            TotalFrame frame,
            FrameDatumPlane profilePlane,
            bool useZeroOffsetForReal = false)
        {
            elementUsedToGenerateCurve = null;
            curvePlane = segment?.CurveFacePlane;

            // Starts from the segment's profile curve, so that if the calculator throws, that
            // curve is still returned after being oriented.
            var insertCurve = segment.ProfileCurve.GetCurve();
            try
            {
                // A frame with no top plates is treated like the bottom case with no beams: the
                // first beam bottom line is used.
                var count = frame.GetTopPlateCount();
                bool isTopRotateBySlope = frame.IsTopRotateBySlope();
                var calculator = new TopProfileInsertLineCalculator(frameManager, 0d);
                if (count == 0)
                {
                    insertCurve = calculator.GetTopInsertCurve(segment, PlateInsertLineType.FirstBeamBottom);
                }
                else
                {
                    if (useZeroOffsetForReal)
                    {
                        insertCurve = calculator.GetTopInsertCurve(segment, PlateInsertLineType.FirstBeamBottom);
                    }
                    else
                    {
                        // Mirrors the bottom case. The last beam is reported and the line runs
                        // through the last connectable beam's centre. The nearest top corner ridge
                        // becomes the reference when no beam exists and the pitch is
                        // perpendicular.
                        elementUsedToGenerateCurve = segment.GetAllBeams(doc)
                            .LastOrDefault();
                        insertCurve = calculator.GetTopInsertCurve(
                                 segment,
                                 PlateInsertLineType.LastConnectableBeamCenter
                                 );
                        try
                        {
                            if (elementUsedToGenerateCurve == null
                                    && frame.GetDefaultFrameInfo().RidgeSettings.IsTopCornerRidges()
                                    && ProfileSegment.CurrentPitchIsPerpendicular(segment.GetRealPitch(isTopRotateBySlope, frame.CommonWallFrameInfo.FrameV.BottomToTop)))
                            {
                                elementUsedToGenerateCurve = frame.GetTopCornerRidgeClosestTo(insertCurve.GetMiddlePointOfCurve(), doc);
                            }
                        }
                        catch
                        {
                        }

                    }
                }
            }
            catch
            {
            }

            // Unlike the bottom helper, this one does not return null when the calculation fails;
            // it orients whichever curve was last assigned.
            return insertCurve.MakeCurveGoDirection(frame.CommonWallFrameInfo.StartToEndDirection.GetXYZ());
        }
        #endregion
        #region Framing

        /// <summary>
        /// Returns one pair per matching stud beam: its location curve and the instance that
        /// nogging flanges may attach to.
        /// </summary>
        public static List<Tuple<Curve, FamilyInstance>> GetStudLineForNogingsNoBeams(
           VerticalFrameSegment segment,
            Document doc,
            TotalFrame frame,
            FrameDatumPlane profilePlane = null)
        {
            List<Tuple<Curve, FamilyInstance>> res = [];
            if (segment != null)
            {
                try
                {
                    // Keeps only beams whose facing is parallel to the frame's left-to-right
                    // vector, in either sense.
                    Func<FamilyInstance, bool> rightBeams = fi => fi.FacingOrientation.IsVectorsEqualAnySide(frame.CommonWallFrameInfo.FrameV.LeftToRight);
                    var beams = segment.GetAllBeams(doc);
                    if (beams.Count > 0)
                    {
                        foreach (var beam in beams.Where(rightBeams))
                        {
                            var curve = beam.GetLocationCurveCurve();
                            var fi = beam;
                            // Splitting elements still give their curve, but a null instance marks
                            // that no flanges should be set on them.
                            if (segment.TMP_TAG == GLOBAL_PARAMETERS.IsSplittingElementDoNotSetFalanges)
                            {
                                fi = null;
                            }
                            res.Add(new Tuple<Curve, FamilyInstance>(curve, fi));
                        }
                        // The result is empty when the segment is null, has no beams, or reading
                        // the beams fails.
                        return res;
                    }

                }
                catch
                {
                    // ignored
                }
            }

            return res;
        }

        /// <summary>
        /// Returns the first beam whose location start point lies on the frame plane within a
        /// tolerance of 0.0001, or null. Null or empty input, a missing plane, or a plane with a
        /// current arc always give null.
        /// </summary>
        private static Element GetElementToConnectNoggingTo(List<FamilyInstance> beams, FrameDatumPlane profilePlane)
        {
            Element element = null;
            if (beams != null && beams.Any() && profilePlane != null && profilePlane.CurrentArc == null)
            {
                foreach (var fi in beams)
                {
                    var curve = fi.GetLocationCurveCurve();
                    if (profilePlane.FramePlane.IsOnPlane(curve.GetEndPoint(0), 0.0001))
                    {
                        element = fi;
                        break;
                    }
                }
            }

            return element;
        }

        public FrameSplits SplitsOfFrame = new();
        #endregion
        /// <summary>
        /// These members start as new empty instances, so code reading them gets an object rather
        /// than null unless a setter replaces it.
        /// </summary>
        public FrameDataExtension ExternalAdditionalFrameElements { get; set; } = new();
        public FrameDetailsIdentity FrameDetailsId { get; set; } = new();
        public BracingManager BracingManager { get; set; } = new();
        public BraceGroupManager BracingGroupManager { get; set; } = new();
        public BottomProfileModelBase BottomPad { get; set; } = new();
        public TopProfileModelBase TopCover { get; set; } = new();

        /// <summary>
        /// Options carried into beam creation: whether facing is turned left to right, the Z
        /// justification and the configuration type. The rotate methods pass this object to shared
        /// config code, so these options steer the rotation.
        /// </summary>
        public class CreateBeamSettings{
            public bool RotateFacingLeftToRight;
            public ZJustification ZJusztification;
            public ConfigurationType FrameType;

            /// <summary>
            /// Turns the member about its axis (the framing beam's stored line when given) so it
            /// faces the direction, after these settings and rotate180.
            /// </summary>
            public void RotateBeamRevit(FamilyInstance beam, XYZ direction, bool rotate180, FramingBeam framingBeam)
            {
                // Uses the framing beam's stored line direction, normalised, as the rotation axis.
                // A missing or zero-length line passes null instead.
                XYZ axis = framingBeam?.LocationCurve?.GetVector();
                DefaultConfig.CommonTypeInfoBase.RotateBeamRevit(this, beam, direction, rotate180, axis == null || axis.IsZeroLength() ? null : axis.Normalize());
            }

            /// <summary>
            /// Both parameter-based rotations forward these settings, together with their flags,
            /// unchanged to the shared config routines.
            /// </summary>
            public void RotateBeamByParameter(FamilyInstance beam, bool rotate180, bool addToCurrent = false)
            {
                DefaultConfig.CommonTypeInfoBase.RotateBeamByParameter(this, beam, rotate180, addToCurrent);
            }

            public void RotateBeamByParameterToRotate90Possition(FamilyInstance beam, bool rotate180, bool isCustom = false)
            {
                DefaultConfig.CommonTypeInfoBase.RotateBeamByParameterToRotate90Possition(this, beam, rotate180, isCustom);
            }
        }
    }
