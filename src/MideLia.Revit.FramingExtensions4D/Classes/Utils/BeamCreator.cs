using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using MideLia.ElementUtils;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingRules;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Places the framing members (structural framing family instances) and writes the framing
    /// family parameters on them: end slopes, flanges, offsets, lengthening, side and row data.
    /// Angles are in radians, lengths in internal units.
    /// </summary>
    public static class BeamCreator
    {
        public const string LOCKED = "#Locked";
        public const string IS_ROTATED_180 = "#Is_Rotated_180";
        public const string IS_STUD = "#Is_Stud";
        public const string START_FLANGE = "#Start_Flange";
        public const string END_FLANGE = "#End_Flange";
        public const string TOP_FLANGE = "#Top_Flange";
        public const string BOTTOM_FLANGE = "#Bottom_Flange";
        public const string START_TF = "#Start_TF";
        public const string END_TF = "#End_TF";
        public const string START_OFFSET = "#Start_Offset";
        public const string END_OFFSET = "#End_Offset";
        public const string START_CUT_OFFSET = "#Start_Cut_Offset";
        public const string END_CUT_OFFSET = "#End_Cut_Offset";
        public const string START_RIM_SLOPE = "#Start_Rim_Slope";
        public const string END_RIM_SLOPE = "#End_Rim_Slope";
        public const string EXTENDED_START = "#Extended_Start";
        public const string EXTENDED_END = "#Extended_End";
        public const string BUILD_IN_PLACE = "#Build_In_Place";
        public const string LINK_TO_CONNECTED_WALL = "#Link_To_Connected_Wall";
        public const string ROW_NUMBER = "#Row_Number";
        public const string MITTER_START = "#Mitter_Start";
        public const string MITTER_END = "#Mitter_End";
        public const string Z_JUSTIFICATION = "z Justification";
        public const string CROSS_SECTION_ROTATION = "Cross-Section Rotation";

        private const double Tolerance = 1e-9;

        /// <summary>
        /// The members' turned (180 degree) flags are written from the custom join items they
        /// are placed from (see SetRotatedParametersSpecialCase180), not worked out afterwards
        /// from the members' facing.
        /// </summary>
        public static bool SetRotate180ParameterFromCustomJoins { get; set; } = true;

        #region creation

        /// <summary>
        /// Places a structural framing member of the symbol along the curve on the level (a column
        /// when asked), records the framed host and the opening it belongs to on it and, when asked,
        /// keeps it from joining other members at its ends.
        /// </summary>
        public static FamilyInstance CreateBeam(this TotalFrame.CreateBeamSettings settings, string frameHostUid, Document doc,
            FamilySymbol symbol, Level level, Curve insertCurve, bool disallowJoins, bool isColumn = false,
            string openingUid = null, bool regenerate = false)
        {
            if (doc == null || symbol == null || insertCurve == null)
            {
                return null;
            }
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            FamilyInstance beam = doc.Create.NewFamilyInstance(insertCurve, symbol, level,
                isColumn ? StructuralType.Column : StructuralType.Beam);
            // The member remembers the framed host and the opening it belongs to.
            StudInfo.PersistOn(beam, frameHostUid ?? string.Empty, openingUid ?? string.Empty);
            if (disallowJoins)
            {
                DisallowJoins(beam);
            }
            if (settings != null)
            {
                FramingParameterUtils.SetParameterValue(beam, Z_JUSTIFICATION, settings.ZJusztification);
            }
            if (regenerate)
            {
                doc.Regenerate();
            }
            return beam;
        }

        /// <summary>
        /// Sets the z justification on the member (centred when asked, the frame's justification
        /// for members of a compound structure layer) and turns its section so it faces the
        /// frame's draw direction.
        /// </summary>
        public static void SetCenterAndOtherCommonParameters(this Element beam, TotalFrame.CreateBeamSettings settings,
            bool isForCompundStructur = false, bool? setCenter = true)
        {
            if (beam == null || settings == null)
            {
                return;
            }
            ZJustification justification = setCenter == true && !isForCompundStructur ? ZJustification.Center : settings.ZJusztification;
            FramingParameterUtils.SetParameterValue(beam, Z_JUSTIFICATION, justification);
            FramingParameterUtils.SetParameterValue(beam, CROSS_SECTION_ROTATION, settings.RotateFacingLeftToRight ? Math.PI : 0.0);
            FramingParameterUtils.SetParameterValue(beam, IS_ROTATED_180, settings.RotateFacingLeftToRight);
        }

        /// <summary>
        /// Turns the member's section by half a turn from where the frame's settings put it.
        /// </summary>
        public static void FlipRotationForBeamByParameter(this FamilyInstance beam, TotalFrame.CreateBeamSettings settings)
        {
            if (beam == null)
            {
                return;
            }
            double current = beam.GetParameterValueAsDoubleNotNullable(CROSS_SECTION_ROTATION);
            double flipped = Is180OrMinus180(current) ? 0.0 : Math.PI;
            FramingParameterUtils.SetParameterValue(beam, CROSS_SECTION_ROTATION, flipped);
            FramingParameterUtils.SetParameterValue(beam, IS_ROTATED_180, Is180OrMinus180(flipped));
        }

        /// <summary>
        /// True when the member's section is turned by half a turn.
        /// </summary>
        public static bool Is180OrMinus180SectionRotation(Element beam)
        {
            return beam != null && Is180OrMinus180(beam.GetParameterValueAsDoubleNotNullable(CROSS_SECTION_ROTATION));
        }

        public static void SetIsRotated180(this Element beam, bool isRotated)
        {
            FramingParameterUtils.SetParameterValue(beam, IS_ROTATED_180, isRotated);
        }

        /// <summary>
        /// For items of a custom join turned by half a turn, records the turn and swaps the
        /// member's left and right side flags, which are seen from the other face.
        /// </summary>
        public static void SetRotatedParametersSpecialCase180(this Element element, CustomJoinItemAnalyzed item)
        {
            var beam = element as FamilyInstance;
            if (beam == null || item?.Item?.JoinItemDefinition == null || !item.Item.JoinItemDefinition.Rotate180)
            {
                return;
            }
            SetIsRotated180(beam, true);
            bool left = beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.LEFT_SIDE);
            bool right = beam.GetParameterValueAsBooleanNotNullable(GLOBAL_PARAMETERS.RIGHT_SIDE);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.LEFT_SIDE, right);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.RIGHT_SIDE, left);
        }

        /// <summary>
        /// A member the user locked keeps its place and parameters when the frame is updated.
        /// </summary>
        public static bool IsBeamLocked(this Element beam)
        {
            return beam != null && beam.GetParameterValueAsBooleanNotNullable(LOCKED);
        }

        /// <summary>
        /// The curve's first member moved onto the line, or created of the symbol when there is
        /// none and kept as the curve's first framing beam. A member the user locked is returned
        /// as it is, with locked set; null when creating fails.
        /// </summary>
        internal static FamilyInstance PlaceFirstBeam(this ProfileCurve curve, TotalFrame frame, Document doc, string hostUid,
            Level level, Line line, FamilySymbol symbol, bool disallowJoins, out bool locked)
        {
            if (curve.FramingBeamsMngr == null)
            {
                curve.FramingBeamsMngr = new FramingBeamsManager(symbol);
            }
            var slots = curve.FramingBeamsMngr.FramingBeams ?? (curve.FramingBeamsMngr.FramingBeams = new System.Collections.Generic.List<FramingBeam>());
            var beam = slots.FirstOrDefault()?.GetBeam(doc) as FamilyInstance;
            locked = IsBeamLocked(beam);
            if (locked)
            {
                return beam;
            }
            if (beam != null)
            {
                beam.AssignLocationCurve(line, symbol, curve.FramingBeamsMngr, disallowJoins);
                return beam;
            }
            beam = frame.GetCreateBeamData().CreateBeam(hostUid, doc, symbol, level, line, disallowJoins);
            if (beam == null)
            {
                return null;
            }
            if (slots.Any())
            {
                slots[0] = new FramingBeam(beam, slots[0]);
            }
            else
            {
                slots.Add(new FramingBeam(beam));
            }
            return beam;
        }

        #endregion creation

        #region joins

        public static void DisallowJoins(this FamilyInstance beam)
        {
            DisallowJoin(beam, 0);
            DisallowJoin(beam, 1);
        }

        public static void AllowJoins(this FamilyInstance beam)
        {
            if (beam == null)
            {
                return;
            }
            for (int end = 0; end < 2; end++)
            {
                if (!StructuralFramingUtils.IsJoinAllowedAtEnd(beam, end))
                {
                    StructuralFramingUtils.AllowJoinAtEnd(beam, end);
                }
            }
        }

        /// <summary>
        /// Keeps the member from joining others at its start (0) or end (1).
        /// </summary>
        public static void DisallowJoin(this FamilyInstance beam, int getPointIndex)
        {
            if (beam == null || !(beam.Location is LocationCurve))
            {
                return;
            }
            if (StructuralFramingUtils.IsJoinAllowedAtEnd(beam, getPointIndex))
            {
                StructuralFramingUtils.DisallowJoinAtEnd(beam, getPointIndex);
            }
        }

        /// <summary>
        /// Lets the member's ends reach to a mitre with the members they meet (both ends).
        /// </summary>
        public static void SetExtended(this FamilyInstance beam, bool extend)
        {
            SetExtended(beam, 0, extend);
            SetExtended(beam, 1, extend);
        }

        public static void SetExtended(this FamilyInstance beam, int getPointIndex, bool extend)
        {
            FramingParameterUtils.SetParameterValue(beam, getPointIndex == 0 ? EXTENDED_START : EXTENDED_END, extend);
        }

        #endregion joins

        #region start and end

        /// <summary>
        /// Fits the member's start to the element it meets there: the start slope becomes the angle
        /// between the two members (square to the other), and when the ends are connected the
        /// start is marked as joined. With no element met the start is cut square; a header that
        /// ignores trimmers and stays at its height keeps no lengthening.
        /// </summary>
        public static void SetStartData(this Element beam, Element connectedElement, bool connectEnds = false,
            bool ignoreTrimmers = false, bool stayAtZHeader = false, bool flip = false)
        {
            SetEndOrStartData(beam, connectedElement, true, connectEnds, ignoreTrimmers, stayAtZHeader, flip);
        }

        public static void SetEndData(this Element beam, Element connectedElement, bool connectEnds = false,
            bool ignoreTrimmers = false, bool stayAtZHeader = false, bool flip = false)
        {
            SetEndOrStartData(beam, connectedElement, false, connectEnds, ignoreTrimmers, stayAtZHeader, flip);
        }

        private static void SetEndOrStartData(Element beam, Element connectedElement, bool isStart, bool connectEnds,
            bool ignoreTrimmers, bool stayAtZHeader, bool flip)
        {
            if (beam == null)
            {
                return;
            }
            string slopeName = isStart ? GLOBAL_PARAMETERS.SLOPE_START : GLOBAL_PARAMETERS.SLOPE_END;
            string lengthenName = isStart ? GLOBAL_PARAMETERS.BEAM_LENGTHEN_START : GLOBAL_PARAMETERS.BEAM_LENGTHEN_END;
            string vName = isStart ? GLOBAL_PARAMETERS.START_V : GLOBAL_PARAMETERS.END_V;
            Curve beamCurve = beam.GetLocationCurveCurve();
            Curve otherCurve = connectedElement?.GetLocationCurveCurve();
            if (beamCurve == null || otherCurve == null || ignoreTrimmers)
            {
                FramingParameterUtils.SetParameterValue(beam, slopeName, 0.0);
                FramingParameterUtils.SetParameterValue(beam, vName, false);
                if (stayAtZHeader)
                {
                    FramingParameterUtils.SetParameterValue(beam, lengthenName, 0.0);
                }
                return;
            }
            double slope = GetAngleToSquare(beamCurve.GetVectorOfCurve(), otherCurve.GetVectorOfCurve());
            FramingParameterUtils.SetParameterValue(beam, slopeName, flip ? -slope : slope);
            FramingParameterUtils.SetParameterValue(beam, vName, connectEnds);
        }

        /// <summary>
        /// Lengthening of the member past its start and end (to reach into the members it meets).
        /// </summary>
        public static void SetLengthenParameters(this Element beam, double lengthenStart, double lengthenEnd)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BEAM_LENGTHEN_START, lengthenStart);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BEAM_LENGTHEN_END, lengthenEnd);
        }

        public static void SetStartFlange(this FamilyInstance beam, double flange)
        {
            FramingParameterUtils.SetParameterValue(beam, START_FLANGE, flange);
        }

        public static void SetEndFlange(this FamilyInstance beam, double flange)
        {
            FramingParameterUtils.SetParameterValue(beam, END_FLANGE, flange);
        }

        /// <summary>
        /// The flange of an end that meets no member (a nogging that is not parametric there), with
        /// the end marked joined or not, as SetStartData/SetEndData mark it.
        /// </summary>
        public static void SetStartFlange(this FamilyInstance beam, double flange, bool connectEnds)
        {
            beam.SetStartFlange(flange);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.START_V, connectEnds);
        }

        public static void SetEndFlange(this FamilyInstance beam, double flange, bool connectEnds)
        {
            beam.SetEndFlange(flange);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.END_V, connectEnds);
        }

        /// <summary>
        /// The placement direction of the members, as SetElementPlacementDirection writes it.
        /// </summary>
        public static void SetPlacementDirection(this IEnumerable<Element> elements, bool isFromStart, bool isFromEnd)
        {
            SetElementPlacementDirection.SetPlacementDirection(elements, isFromStart, isFromEnd);
        }

        public static void SetTopFlange(this Element beam, double flange)
        {
            FramingParameterUtils.SetParameterValue(beam, TOP_FLANGE, flange);
        }

        public static void SetBottomFlange(this Element beam, double flange)
        {
            FramingParameterUtils.SetParameterValue(beam, BOTTOM_FLANGE, flange);
        }

        /// <summary>
        /// The end data of a member that stops at another member (a trimmer at the sill or header
        /// beam it meets) is taken over from that member: its TF, offset, cut offset and extension.
        /// A member (or family) without the parameter throws, so the caller goes on with the next.
        /// </summary>
        public static void SetStartTF(Element beam, Element source)
        {
            CopyRequired(beam, source, START_TF);
        }

        public static void SetEndTF(Element beam, Element source)
        {
            CopyRequired(beam, source, END_TF);
        }

        public static void SetStartOffset(this Element beam, double value)
        {
            SetRequired(beam, START_OFFSET, value);
        }

        public static void SetStartOffset(Element beam, Element source)
        {
            CopyRequired(beam, source, START_OFFSET);
        }

        public static void SetEndOffset(Element beam, Element source)
        {
            CopyRequired(beam, source, END_OFFSET);
        }

        public static void SetStartCutOffset(Element beam, Element source)
        {
            CopyRequired(beam, source, START_CUT_OFFSET);
        }

        public static void SetEndCutOffset(Element beam, Element source)
        {
            CopyRequired(beam, source, END_CUT_OFFSET);
        }

        /// <summary>
        /// The host's start extension of the member (the length added past its start point), as
        /// the source member has it.
        /// </summary>
        public static void SetStartExtension(Element beam, Element source)
        {
            if (!beam.SetParameterValue(BuiltInParameter.START_EXTENSION, GetRequired(source, source?.get_Parameter(BuiltInParameter.START_EXTENSION), "start extension")))
            {
                throw new InvalidOperationException("The member has no start extension.");
            }
        }

        public static void SetEndExtension(Element beam, Element source)
        {
            if (!beam.SetParameterValue(BuiltInParameter.END_EXTENSION, GetRequired(source, source?.get_Parameter(BuiltInParameter.END_EXTENSION), "end extension")))
            {
                throw new InvalidOperationException("The member has no end extension.");
            }
        }

        /// <summary>
        /// Writes a parameter the callers try in turn: a family without it throws, so the caller
        /// can go on with the next form.
        /// </summary>
        private static void SetRequired(Element beam, string name, double value)
        {
            if (!FramingParameterUtils.SetParameterValue(beam, name, value))
            {
                throw new InvalidOperationException("The member has no parameter " + name + ".");
            }
        }

        private static void CopyRequired(Element beam, Element source, string name)
        {
            SetRequired(beam, name, GetRequired(source, source?.LookupParameter(name), name));
        }

        private static double GetRequired(Element source, Parameter parameter, string name)
        {
            if (parameter == null || !parameter.HasValue || parameter.StorageType != StorageType.Double)
            {
                throw new InvalidOperationException("The member " + source?.Id + " has no " + name + ".");
            }
            return parameter.AsDouble();
        }

        public static void SetStartRimSlope(this FamilyInstance beam, double angle)
        {
            FramingParameterUtils.SetParameterValue(beam, START_RIM_SLOPE, angle);
        }

        public static void SetEndRimSlope(this FamilyInstance beam, double angle)
        {
            FramingParameterUtils.SetParameterValue(beam, END_RIM_SLOPE, angle);
        }

        #endregion start and end

        #region slopes

        public static void SetTopSlope(this Element beam, double angle)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END, angle);
        }

        public static void SetBottomSlope(this Element beam, double angle)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START, angle);
        }

        /// <summary>
        /// The member's top (end) cut: square to the element on top, or, with none, square
        /// (when asked); negated or measured on the Z plane when asked.
        /// </summary>
        public static void SetTopSlope(this Element beam, Element elementOnTop, FrameVectorBase fv, bool squareIfNone,
            bool negate, bool onZPlane, bool setT)
        {
            SetSlopeFromElement(beam, elementOnTop, fv, squareIfNone, negate, onZPlane, setT, false);
        }

        public static void SetBottomSlope(this Element beam, Element elementOnBottom, FrameVectorBase fv, bool squareIfNone,
            bool negate, bool onZPlane, bool setT)
        {
            SetSlopeFromElement(beam, elementOnBottom, fv, squareIfNone, negate, onZPlane, setT, true);
        }

        public static void SetTopSlopeFromElementOnTop(this FamilyInstance beam, Element elementOnTop, TotalFrame frame, FrameDatumPlane datumPlane)
        {
            SetSlopeFromElement(beam, elementOnTop, (FrameVectorBase)datumPlane ?? frame?.CommonWallFrameInfo?.FrameV, false, false, false, true, false);
        }

        public static void SetBottomSlopeFromElementOnBottom(this FamilyInstance beam, Element elementOnBottom, TotalFrame frame, FrameDatumPlane datumPlane)
        {
            SetSlopeFromElement(beam, elementOnBottom, (FrameVectorBase)datumPlane ?? frame?.CommonWallFrameInfo?.FrameV, false, false, false, true, true);
        }

        private static void SetSlopeFromElement(Element beam, Element other, FrameVectorBase fv, bool squareIfNone,
            bool negate, bool onZPlane, bool setT, bool isStart)
        {
            if (beam == null)
            {
                return;
            }
            string slopeName = isStart ? GLOBAL_PARAMETERS.SLOPE_START : GLOBAL_PARAMETERS.SLOPE_END;
            string slopeTName = isStart ? GLOBAL_PARAMETERS.SLOPE_START_T : GLOBAL_PARAMETERS.SLOPE_END_T;
            Curve otherCurve = other?.GetLocationCurveCurve();
            if (otherCurve == null)
            {
                if (squareIfNone)
                {
                    FramingParameterUtils.SetParameterValue(beam, slopeName, 0.0);
                    if (setT)
                    {
                        FramingParameterUtils.SetParameterValue(beam, slopeTName, 0.0);
                    }
                }
                return;
            }
            XYZ otherVector = otherCurve.GetVectorOfCurve();
            double angle = onZPlane || fv == null
                ? GetSlopeOnZPlane(otherVector)
                : GetSignedAngleInPlane(fv.LeftToRight, otherVector, fv.BottomToTop);
            if (negate)
            {
                angle = -angle;
            }
            FramingParameterUtils.SetParameterValue(beam, slopeName, angle);
            if (setT && fv != null)
            {
                FramingParameterUtils.SetParameterValue(beam, slopeTName, GetAnglePerpendicularyWithGround(fv, otherVector));
            }
        }

        /// <summary>
        /// The slope of the member in the frame (the angle of its direction with the frame's
        /// left-to-right direction, up positive); on the Z plane when not rotated by the slope.
        /// </summary>
        public static double GetSlope(XYZ curveVector, FrameVectorBase fv, bool rotateBySlope)
        {
            if (curveVector == null || fv == null)
            {
                return 0;
            }
            double angle = rotateBySlope
                ? GetSignedAngleInPlane(fv.LeftToRight, curveVector, fv.BottomToTop)
                : GetSlopeOnZPlane(curveVector) * Math.Sign(curveVector.DotProduct(fv.BottomToTop) + Tolerance);
            return NormalizeToHalfTurn(angle);
        }

        public static double GetSlope(this FamilyInstance beam, FrameVectorBase fv, bool rotateBySlope)
        {
            Curve curve = beam?.GetLocationCurveCurve();
            return curve == null ? 0 : GetSlope(curve.GetVectorOfCurve(), fv, rotateBySlope);
        }

        /// <summary>
        /// The cut angle of the member's end where it meets a line of the other direction, seen in
        /// the frame plane (0 when they are square); on the Z plane when not rotated by the slope.
        /// </summary>
        public static double GetSlope(this FamilyInstance beam, XYZ otherVector, FrameVectorBase fv, bool rotateBySlope)
        {
            Curve curve = beam?.GetLocationCurveCurve();
            if (curve == null || otherVector == null)
            {
                return 0;
            }
            XYZ beamVector = curve.GetVectorOfCurve();
            if (!rotateBySlope || fv == null)
            {
                return NormalizeToHalfTurn(GetSlopeOnZPlane(otherVector) - GetSlopeOnZPlane(beamVector));
            }
            double beamAngle = GetSignedAngleInPlane(fv.LeftToRight, beamVector, fv.BottomToTop);
            double otherAngle = GetSignedAngleInPlane(fv.LeftToRight, otherVector, fv.BottomToTop);
            return NormalizeToHalfTurn(otherAngle - beamAngle - Math.PI / 2);
        }

        /// <summary>
        /// The slope of the curve direction against the needed direction (measured toward the
        /// frame's bottom-to-top direction) and, out, its slope on the Z plane.
        /// </summary>
        public static double GetSlope(XYZ curveVector, XYZ neededCurveDirection, XYZ frameBottomToTopDirection,
            bool rotateBySlope, out double angleOnZPlane)
        {
            angleOnZPlane = GetSlopeOnZPlane(curveVector);
            if (!rotateBySlope)
            {
                return angleOnZPlane;
            }
            return NormalizeToHalfTurn(GetSignedAngleInPlane(neededCurveDirection, curveVector, frameBottomToTopDirection));
        }

        /// <summary>
        /// The slope of a member in the frame plane seen on the Z plane: the angle between the
        /// member perpendicular to the given one and the ground.
        /// </summary>
        public static double GetSlopeOnZPlaneFromPerpendicularV1(XYZ vector, XYZ perpendicularVector)
        {
            if (vector == null || perpendicularVector == null)
            {
                return 0;
            }
            XYZ normal = vector.CrossProduct(perpendicularVector);
            if (normal.GetLength() < Tolerance)
            {
                return 0;
            }
            XYZ inPlanePerpendicular = normal.CrossProduct(vector).Normalize();
            return GetSlopeOnZPlane(inPlanePerpendicular);
        }

        /// <summary>
        /// The angle of the face (given by its normal) with the member, seen on the horizontal
        /// plane through the member: 0 when the face is square to the member.
        /// </summary>
        public static double GetSlopeToFaceOnHPlane(XYZ insertCurveVector, XYZ faceNormal, XYZ directionV)
        {
            if (insertCurveVector == null || faceNormal == null || directionV == null)
            {
                return 0;
            }
            XYZ planeNormal = insertCurveVector.CrossProduct(directionV);
            if (planeNormal.GetLength() < Tolerance)
            {
                return 0;
            }
            planeNormal = planeNormal.Normalize();
            XYZ projected = faceNormal - planeNormal.Multiply(faceNormal.DotProduct(planeNormal));
            if (projected.GetLength() < Tolerance)
            {
                return 0;
            }
            return NormalizeToHalfTurn(GetSignedAngleInPlane(insertCurveVector.Normalize(), projected.Normalize(), directionV.Normalize()));
        }

        /// <summary>
        /// The vector in the frame plane square to the curve, pointing up the frame.
        /// </summary>
        public static XYZ GetVectorPerpendicularWithGround(FrameVectorBase fv, XYZ curveVector)
        {
            XYZ perpendicular = curveVector.CrossProduct(fv.Normal);
            if (perpendicular.GetLength() < Tolerance)
            {
                return fv.BottomToTop;
            }
            perpendicular = perpendicular.Normalize();
            return perpendicular.DotProduct(fv.BottomToTop) < 0 ? perpendicular.Negate() : perpendicular;
        }

        /// <summary>
        /// The angle between the frame-plane vector square to the curve and the frame's bottom to
        /// top (the vertical on a wall), so a curve along the frame's bottom or top has none.
        /// </summary>
        public static double GetAnglePerpendicularyWithGround(FrameVectorBase fv, XYZ curveVector)
        {
            XYZ perpendicular = GetVectorPerpendicularWithGround(fv, curveVector);
            double cos = Math.Min(1.0, Math.Abs(perpendicular.Normalize().DotProduct(fv.BottomToTop.Normalize())));
            return Math.Acos(cos);
        }

        /// <summary>
        /// The roof slope of a vertical member under a sloped profile segment: the slope of the
        /// segment it meets at its top (or bottom); the cut ends are written as not connected.
        /// </summary>
        public static void SetRoofSlope(this Element beam, VerticalFrameSegment segment, TotalFrame frame,
            ExtendEndsData extendEnds, bool topNotConnected, bool bottomNotConnected, ProfileSegment topSegment,
            ProfileSegment bottomSegment = null, bool withMinusSign = false, bool onZPlane = false, bool setTopBottom = true)
        {
            if (beam == null || frame == null)
            {
                return;
            }
            FrameVectors fv = frame.CommonWallFrameInfo.FrameV;
            double sign = withMinusSign ? -1 : 1;
            ProfileSegment top = topSegment ?? (string.IsNullOrWhiteSpace(segment?.TopUID) ? null : frame.SearchTopProfileSegment(segment.TopUID));
            ProfileSegment bottom = bottomSegment ?? (string.IsNullOrWhiteSpace(segment?.BottomUID) ? null : frame.SearchBottomProfileSegment(segment.BottomUID));
            if (top?.ProfileCurve != null)
            {
                double slope = GetSlope(top.ProfileCurve.GetVector(), fv, !onZPlane);
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, sign * slope);
                if (setTopBottom)
                {
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END, topNotConnected ? 0.0 : sign * slope);
                }
            }
            if (bottom?.ProfileCurve != null)
            {
                double slope = GetSlope(bottom.ProfileCurve.GetVector(), fv, !onZPlane);
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE2, sign * slope);
                if (setTopBottom)
                {
                    FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START, bottomNotConnected ? 0.0 : sign * slope);
                }
            }
            if (extendEnds != null)
            {
                SetLengthenParameters(beam, extendEnds.Start, extendEnds.End);
            }
        }

        /// <summary>
        /// The slope of the roof the plate's segment is attached to.
        /// </summary>
        public static void SetAttachedRoofSlope(this FamilyInstance beam, ProfileSegment segment, TotalFrame frame)
        {
            if (beam == null || segment?.ProfileCurve == null || frame == null)
            {
                return;
            }
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, segment.RoofSlope);
        }

        /// <summary>
        /// The slope of the plate (its roof slope; with the opposite sense for plates set from the
        /// other side).
        /// </summary>
        public static void SetAngle(this Element beam, double angle, bool oppositeSide = false)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ROOF_SLOPE, oppositeSide ? -angle : angle);
        }

        /// <summary>
        /// Start and end cut angles of a nogging, from the segment's angles; a split part keeps a
        /// square cut where it was split.
        /// </summary>
        public static void SetAngleParametersNoggngs(this FamilyInstance beam, HorizontalFrameSegment segment, FramingBeam splitFramingBeam)
        {
            if (beam == null || segment == null)
            {
                return;
            }
            bool splitAtStart = splitFramingBeam?.HasStartSplitInfo() == true;
            bool splitAtEnd = splitFramingBeam?.HasEndSplitInfo() == true;
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_START, splitAtStart ? 0.0 : segment.Angles.StartAngle);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_END, splitAtEnd ? 0.0 : segment.Angles.EndAngle);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_START_ON_Z_Plane, splitAtStart ? 0.0 : segment.Angles.StartAngleOnZPlane);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.SLOPE_ANGLE_END_ON_Z_PLANE, splitAtEnd ? 0.0 : segment.Angles.EndAngleOnZPlane);
        }

        /// <summary>
        /// Offsets, extensions and flanges the nogging segment carries.
        /// </summary>
        public static void SetAdditionalParameters(HorizontalFrameSegment segment, FamilyInstance beam)
        {
            if (beam == null || segment == null)
            {
                return;
            }
            FramingParameterUtils.SetParameterValue(beam, START_OFFSET, segment.StartOffset);
            FramingParameterUtils.SetParameterValue(beam, END_OFFSET, segment.EndOffset);
            FramingParameterUtils.SetParameterValue(beam, START_FLANGE, segment.StartFlange);
            FramingParameterUtils.SetParameterValue(beam, END_FLANGE, segment.endFlange);
            beam.SetParameterValue(BuiltInParameter.START_EXTENSION, segment.StartExtension);
            beam.SetParameterValue(BuiltInParameter.END_EXTENSION, segment.EndExtension);
        }

        #endregion slopes

        #region flags

        public static void SetTopBottomPlate(this Element beam, bool isBottom, TotalFrame frame)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE, isBottom ? 0 : 1);
        }

        public static void SetBuildInPlace(this Element beam, bool buildInPlace)
        {
            FramingParameterUtils.SetParameterValue(beam, BUILD_IN_PLACE, buildInPlace);
        }

        public static void SetLinkToConnectedWall(this FamilyInstance beam, bool link)
        {
            FramingParameterUtils.SetParameterValue(beam, LINK_TO_CONNECTED_WALL, link);
        }

        public static void SetRowNumber(this Element beam, int rowNumber)
        {
            FramingParameterUtils.SetParameterValue(beam, ROW_NUMBER, rowNumber);
        }

        /// <summary>
        /// Marks the brace as placed on the external or internal side (neither for NONE).
        /// </summary>
        public static void SetSide(this FamilyInstance beam, BraceAddPossiton position)
        {
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.External, position == BraceAddPossiton.ToExternalSide);
            FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.Internal, position == BraceAddPossiton.ToInternalSide);
        }

        /// <summary>
        /// Whether the member's start meets a plate (written for the module marks only when the
        /// frame numbers them, or when forced).
        /// </summary>
        public static void SetFmStart(this FamilyInstance beam, bool fmStart, TotalFrame frame, bool force)
        {
            if (force || NumbersModules(frame, beam.Document))
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.FM_START, fmStart);
            }
        }

        public static void SetFmEnd(this FamilyInstance beam, bool fmEnd, TotalFrame frame, bool force)
        {
            if (force || NumbersModules(frame, beam.Document))
            {
                FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.FM_END, fmEnd);
            }
        }

        /// <summary>
        /// The frame numbers its modules when a member of it carries a module mark (FmModuleWriter).
        /// </summary>
        private static bool NumbersModules(TotalFrame frame, Document doc)
        {
            return frame != null && frame.GetAllFrameBeams(doc).Any(x => !string.IsNullOrEmpty(x.LookupParameter("FM Module Mark")?.AsString()));
        }

        /// <summary>
        /// Mitres the plate's ends by parameter where it meets the neighbouring segments at an
        /// angle: the mitre angle is half the angle between the segments. At a corner ridge the
        /// ridge takes the corner, so the plate is cut square there.
        /// </summary>
        public static void MitterByParameter(this Element beam, CustomJoinItemAnalyzed item, ProfileSegment segment,
            TotalFrame frame, bool isCornerRidges, bool onlyStart = false)
        {
            if (beam == null || segment?.ProfileCurve == null)
            {
                return;
            }
            var segments = new System.Collections.Generic.List<ProfileSegment>();
            if (frame?.TopLeftProfileSegmentGroup?.Segments != null) segments.AddRange(frame.TopLeftProfileSegmentGroup.Segments);
            if (frame?.TopRightProfileSegmentGroup?.Segments != null) segments.AddRange(frame.TopRightProfileSegmentGroup.Segments);
            if (frame?.BottomLeftProfileSegmentGroup?.Segments != null) segments.AddRange(frame.BottomLeftProfileSegmentGroup.Segments);
            if (frame?.BottomRightProfileSegmentGroup?.Segments != null) segments.AddRange(frame.BottomRightProfileSegmentGroup.Segments);
            segments = segments.Where(x => x != segment && x.ProfileCurve != null).ToList();
            XYZ vector = segment.ProfileCurve.GetVector();
            XYZ previous = segments.FirstOrDefault(x => x.RightNodeUID == segment.LeftNodeUID)?.ProfileCurve.GetVector();
            XYZ next = segments.FirstOrDefault(x => x.LeftNodeUID == segment.RightNodeUID)?.ProfileCurve.GetVector();
            double start = previous == null || isCornerRidges ? 0 : previous.AngleTo(vector) / 2;
            double end = next == null || isCornerRidges || onlyStart ? 0 : vector.AngleTo(next) / 2;
            FramingParameterUtils.SetParameterValue(beam, MITTER_START, start);
            FramingParameterUtils.SetParameterValue(beam, MITTER_END, end);
        }

        /// <summary>
        /// Plates of a floor or roof that is sloped lie across the slope: their section is turned by
        /// the slope of the frame plane so they sit flat on it.
        /// </summary>
        public static void FixSlopedFloorHorizontalsSectionRotationParameter(TotalFrame frame, Document doc, bool onlyPlates = true)
        {
            if (frame == null || doc == null || !GLOBAL_STATE.IsFloorRoof())
            {
                return;
            }
            FrameVectors fv = frame.CommonWallFrameInfo.FrameV;
            if (fv?.Normal == null)
            {
                return;
            }
            double planeSlope = fv.Normal.AngleTo(XYZ.BasisZ);
            if (planeSlope > Math.PI / 2)
            {
                planeSlope = Math.PI - planeSlope;
            }
            var beams = onlyPlates ? frame.GetAllTopBottomPlateBeams(doc) : frame.GetAllTopBottomPlateBeams(doc).Concat(frame.GetHorizontalNoggingBeams(doc)).ToList();
            foreach (FamilyInstance beam in beams.OfType<FamilyInstance>())
            {
                Curve curve = beam.GetLocationCurveCurve();
                if (curve == null || Math.Abs(curve.GetVectorOfCurve().Z) > 1e-6)
                {
                    continue;
                }
                double rotation = Is180OrMinus180SectionRotation(beam) ? Math.PI + planeSlope : planeSlope;
                FramingParameterUtils.SetParameterValue(beam, CROSS_SECTION_ROTATION, rotation);
            }
        }

        #endregion flags

        #region plate heights

        /// <summary>
        /// The height a bottom plate takes across the frame: its B when it is turned by the slope,
        /// else B measured square to the sloped segment.
        /// </summary>
        public static double RecalculateBIfNotRotateBySlope(bool rotateBySlope, FrameVectorBase fv, ProfileSegment segment, double b)
        {
            return RecalculateBIfNotRotateBySlope(rotateBySlope, fv, segment.ProfileCurve.GetVector(), b);
        }

        public static double RecalculateBIfNotRotateBySlope(bool rotateBySlope, FrameVectorBase fv, XYZ segmentVector, double b)
        {
            if (rotateBySlope || segmentVector == null || fv == null)
            {
                return b;
            }
            double slope = Math.Abs(GetSignedAngleInPlane(fv.LeftToRight, segmentVector, fv.BottomToTop));
            if (slope > Math.PI / 2)
            {
                slope = Math.PI - slope;
            }
            double cos = Math.Cos(slope);
            return cos < Tolerance ? b : b * cos;
        }

        public static double RecalculateBIfNotRotateBySlopeTopPlate(bool rotateBySlope, FrameVectorBase fv, ProfileSegment segment, double b)
        {
            return RecalculateBIfNotRotateBySlope(rotateBySlope, fv, segment.ProfileCurve.GetVector(), b);
        }

        #endregion plate heights

        #region formulas

        /// <summary>
        /// Plates (top and bottom) get the plate formulas.
        /// </summary>
        public static bool IsPlateForFormulas(this Element beam)
        {
            return beam != null && beam.HasParameter(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE)
                && beam.LookupParameter(GLOBAL_PARAMETERS.TOP_BOTTOM_PLATE).HasValue
                && IsHorizontalInFrame(beam) ;
        }

        /// <summary>
        /// Vertical members (studs, kings, trimmers, cripples) get the stud formulas.
        /// </summary>
        public static bool IsStudForFormulas(this Element beam)
        {
            return beam != null && !IsHorizontalInFrame(beam);
        }

        private static bool IsHorizontalInFrame(Element beam)
        {
            Curve curve = beam.GetLocationCurveCurve();
            return curve != null && Math.Abs(curve.GetVectorOfCurve().Normalize().Z) < 0.5;
        }

        #endregion formulas

        #region angles

        private static bool Is180OrMinus180(double angle)
        {
            return Math.Abs(Math.Abs(angle) - Math.PI) < 1e-6;
        }

        private static double GetSlopeOnZPlane(XYZ vector)
        {
            XYZ v = vector.Normalize();
            double horizontal = Math.Sqrt(v.X * v.X + v.Y * v.Y);
            return Math.Atan2(Math.Abs(v.Z), horizontal);
        }

        /// <summary>
        /// The angle from the first vector to the second, positive toward the up direction.
        /// </summary>
        private static double GetSignedAngleInPlane(XYZ from, XYZ to, XYZ up)
        {
            double x = to.DotProduct(from.Normalize());
            double y = up == null ? 0 : to.DotProduct(up.Normalize());
            if (up == null)
            {
                return from.AngleTo(to);
            }
            return Math.Atan2(y, x);
        }

        private static double NormalizeToHalfTurn(double angle)
        {
            while (angle > Math.PI / 2)
            {
                angle -= Math.PI;
            }
            while (angle <= -Math.PI / 2)
            {
                angle += Math.PI;
            }
            return angle;
        }

        /// <summary>
        /// The cut angle of a member's end against another member: 0 when they are square.
        /// </summary>
        private static double GetAngleToSquare(XYZ beamVector, XYZ otherVector)
        {
            double angle = beamVector.AngleTo(otherVector);
            return NormalizeToHalfTurn(Math.PI / 2 - angle);
        }

        #endregion angles
    }
}
