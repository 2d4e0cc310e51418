/*
 * Turns parsed timber cuts and marking data into BTLx processing objects for CNC export.
 * CalculateCut switches on the cut type and hands the cut to one Create builder, which copies the
 * cut's measures into a BTLx type. Lengths are converted to millimetres and angles to decimal
 * degrees through MyUnit, against the project document held in _docH. Markings, labels and free
 * contours have their own public entry points that chain into shared helpers: AddPositionMarkings
 * pairs CreateLayoutMarkingOperation with CreateLayoutMarkingLabel, label methods end in
 * CreateTextType, and CreateSimpleFreeContourCut calls CreateSimpleContourType and
 * RecalculatePointBySheat. Most builders catch every exception and return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.CncWood.Utils;
using MideLia.ElementExtentions;
using MideLia.ElementExtentions.StorageClasses.CNC;
using MideLia.Geometry;
using MideLia.GeometryAnalyzer.Enums;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.GeometryParsers.PartParsers;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using MideLia.GeometryAnalyzer.GeometryParsers.Cuts;
using MideLia.GeometryAnalyzer.Models;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Revit.UnitUtilities;
using MideLia.Utilities;
using BTLxXml;
using Autodesk.Revit.DB;
using MideLia.Geometry.Extensions;

namespace MideLia.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// Keeps no state except the document container, and no method writes to it after construction,
    /// so every result depends only on the arguments and on that project document's unit settings.
    /// </summary>
    public class BtlxCutsManager
    {
        #region Constructor and fields
        /// <summary>
        /// Gives CurrentProjectDocument to every unit conversion and Doc to the point recalculation
        /// in RecalculatePointBySheat. It is assigned only in the constructor.
        /// </summary>
        DocumentContainer _docH;
        /// <summary>
        /// The container is stored without a check. A null container surfaces only at the first
        /// conversion. Builders wrapped in a try then return null, while CreateTextType,
        /// CreateLayoutMarkingOperation, CreateLayoutMarkingLabel and CreateSimpleContourType let
        /// the exception reach their caller.
        /// </summary>
        public BtlxCutsManager(DocumentContainer docH)
        {
            this._docH = docH;
        }
        #endregion
        #region CutOperations

        /// <summary>
        /// Dispatches one parsed cut to its BTLx processing. It returns null for cut types not
        /// listed and whenever a builder throws. Because of the `as` casts, a cut object of the
        /// wrong class also ends as a caught exception and a null result, so callers must drop null
        /// entries.
        /// </summary>
        public ProcessingBaseType CalculateCut(IParsedElement parsedElement, ICut cI)
        {
            try
            {
                // A null cut throws when Type is read. The catch below turns that into a null
                // result, like any other failure.
                switch (cI.Type)
                {
                    // Rip cuts and CircularAndV cuts without a partner both produce a
                    // LongitudinalCutType. The rip builder takes StartY from
                    // DistanceFromReferenceSide, while CreateLongitudinalCut takes it from
                    // CutDepth.
                    case CutType.RipCut: return CreateLongitudinalRipOperation(parsedElement, cI as RipCut);
                    case CutType.ProfileCotour: return CreateProfileContourOperation(parsedElement, cI as ProfileCotour);
                    // HousingByContour shares the HousingCut class with Housing and EndHousing
                    // below. It is written as a pocket with 90 degree tilts instead of as a square
                    // mortise.
                    case CutType.HousingByContour: return CreatePocketFromHousing(parsedElement, cI as HousingCut); //Pocket
                    case CutType.ArcCut: return CreateArcCutOperation(parsedElement, cI as ArcCut);//Roundarch
                    case CutType.BlockHouseHalfLap: return CreateBlockHouseHalfLapCut(parsedElement, cI as BlockHouseHalfLapBTL); //LOGHOUSE
                    case CutType.BlockHouseHalfLapByDetail: return CreateBlockHouseHalfLapCutByDetail(parsedElement, cI as BlockHouseHalfLapBTL); //LOGHOUSE
                    case CutType.SawCut: return CreateSawCutOperation(parsedElement, cI as MachineOperation); //Cut MachineOperation
                    case CutType.BirdsMouthSimple: return CreateBirdsMouthCut(parsedElement, cI as BirdMouthSimple);
                    // All three drilling types use the same builder, so a DrillCut from any of
                    // them is written the same way, always with a limited depth.
                    case CutType.DrilDrilCutlingStrip: case CutType.DrilCutlingStripVcase: case CutType.LogMachineDrilling: return CreateDrillCut(parsedElement, cI as DrillCut); //Drill
                    // Both notch types become a lap joint. The builder does not check which of the
                    // two it received, so start and end notches differ only through their parsed
                    // measures.
                    case CutType.RectNotch: case CutType.EndRectNotch: return CreateSeatCut(parsedElement, cI as SeatCut);
                    case CutType.Housing: case CutType.EndHousing: return CreateHousing(parsedElement, cI as HousingCut);
                    // Rectangular holes and slots become the same square housing as a HousingCut.
                    // EndSlot is also cast to RectHoleCut, but it is routed to a slot instead.
                    case CutType.RectHole: case CutType.RectSlot: return CreateHousingRectHole(parsedElement, cI as RectHoleCut);
                    // EndSlot and LogMachineEndSlot share the SlotType output but go to different
                    // overloads. The overload is chosen by the static type of the cast,
                    // RectHoleCut or EndSlotCut, so changing a cast changes which slot is
                    // produced.
                    case CutType.EndSlot: return CreateSlotCut(parsedElement, cI as RectHoleCut);
                    case CutType.LogMachineEndSlot: return CreateSlotCut(parsedElement, cI as EndSlotCut);
                    // Mortises and tenons both arrive as MortiseCut and become a mortise.
                    // RectMortiseFromTenon is the case that yields a TenonType.
                    case CutType.RectMortise: case CutType.RectTenon: return CreateMortiseCut(parsedElement, cI as MortiseCut);
                    case CutType.RectMortiseFromTenon: return CreateTenonCut(parsedElement, cI as Tenon);
                    case CutType.CircularAndV:
                        // A CircularAndV cut with a combined partner becomes a ridge/valley cut
                        // that carries both side inclinations. Without a partner it becomes a
                        // single longitudinal cut.
                        if ((cI as MachineOperation).CombinedCut != null) return CreateRidgeValleyCut(parsedElement, cI as MachineOperation);
                        return CreateLongitudinalCut(parsedElement, cI as MachineOperation);
                    // The two faces of the V-cut are written as one double cut with two angle and
                    // inclination pairs.
                    case CutType.DoubleCut: return CreateDoubleCut(parsedElement, cI as VCutOperation); //DoubleCut
                    // Both hip-valley birdsmouth types share BirdMouthHipValley. The valley
                    // builder mirrors the edge angles as 180 minus the angle, while the sloping
                    // builder keeps them and fills in a missing one for one-sided notches.
                    case CutType.ValleyBirdsmouth: return CreateValleyRafterBirdsmouth(parsedElement, cI as BirdMouthHipValley);
                    case CutType.SlopingBirdMouth: return CreateSlopingBirdsmouth(parsedElement, cI as BirdMouthHipValley);
                    // Both CLT dovetail types share one builder, which picks the written name from
                    // the cut's own Type.
                    case CutType.DovetailMortiseCLT: case CutType.DovetailMortiseByCLTLayers: return CreateDovetailMortiseCLT(parsedElement, cI as DovetailMortise);
                    case CutType.DovetailMortiseNotched: return CreateDovetailMortise(parsedElement, cI as DovetailMortise);
                    case CutType.DovetailTenonByDovetailMortiseDetail: return CreateDovetailTenonCut(parsedElement, cI as TenonFromDovetailMortiseDetail);
                    // Free contours are the only cuts here whose geometry is written point by
                    // point instead of as fixed parameters.
                    case CutType.FreeContourCut: return CreateSimpleFreeContourCut(parsedElement, cI as FreeContourCut);
                    // Cut types without a case fall out of the switch and reach the final return
                    // null, just like a failed builder.
                    default: break;
                }
            }
            catch (Exception)
            {
            }

            // Single exit for unlisted types and for swallowed exceptions. The caller cannot tell
            // the two apart.
            return null;

        }

        #endregion

        /// <summary>
        /// Writes a rip as a longitudinal cut that starts at X zero, is limited at the start only
        /// and has no depth limit, although Depth is still filled. The inclination is the cut angle
        /// in degrees rounded to 2 digits, while lengths keep 9 digits.
        /// </summary>
        private LongitudinalCutType CreateLongitudinalRipOperation(IParsedElement parsedElement, RipCut cI)
        {
            try
            {
                return new LongitudinalCutType()
                {
                    Name = "Longitudinal Cut",
                    ProcessingQuality = ProcessingQualityType.automatic,
                    Process = BooleanType.yes,
                    Priority = 0,
                    Recess = RecessType.automatic,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    StartX = 0,
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),

                    EndLimited = BooleanType.no,
                    StartLimited = BooleanType.yes,
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle,
                        _docH.CurrentProjectDocument, 2),

                    DepthLimited = BooleanType.no,
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Never returns null and catches nothing. A null or empty face list, or a face without
        /// exactly two perpendicular curves, yields a marking with only the name and reference side
        /// set, and every numeric field keeps its default.
        /// </summary>
        public MarkingType CreateLayoutMarkingOperation(IParsedBeamWithCuts parsedBeam, CutPosition position, List<Curve> faceCurves)
        {
            var result = new MarkingType();
            result.ReferencePlaneID = BtlxFormat.GetRederenceSide(position);
            result.Name = "MARKING";

            if (!faceCurves.IsNullOrEmptyIList())
            {
                // Exactly two curves perpendicular to the beam location line are required. With
                // any other count, only the name and reference side are set and every position
                // value keeps its default.
                List<Curve> longestCurves = faceCurves.FindAll((x) => LineUtils.IsLinesPerpendicular(x, parsedBeam.ParsedBeam.LC_by_Solids));
                if (!longestCurves.IsNullOrEmptyIList() && longestCurves.Count == 2)
                {
                    // The two curves are ordered along the beam direction. The first one gives
                    // StartX and the gap between the two gives the marking width.
                    longestCurves = CurveArrayUtils.OrderCurvesByDirection(longestCurves, parsedBeam.ParsedBeam.LoctionLineDirection(), false);
                    // StartX is the distance from the beam start to the first curve after
                    // ordering, in millimetres. Example: curves at 1.0 and 1.2 API units along the
                    // beam give StartX from 1.0 and Width from the 0.2 gap, each converted and
                    // rounded.
                    result.StartX = MyUnit.ConvertFromApiWithRounding(CutParsingHelperUtils.DistanceFromStart(longestCurves.FirstOrDefault(), parsedBeam.ParsedBeam.BP), DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                         _docH.CurrentProjectDocument, true, true);
                    result.StartY = 0;
                    // The marking is fixed as a line across the beam at 90 degrees with no length
                    // limit, so only its start and width come from the geometry.
                    result.Angle = 90;
                    result.Length = 0;
                    result.LengthLimited = BooleanType.no;
                    result.Width = MyUnit.ConvertFromApiWithRounding(CurveUtils.GetDistanceBetweenParallelLines(longestCurves.FirstOrDefault(), longestCurves.LastOrDefault()), DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                        _docH.CurrentProjectDocument, true, true);
                    result.ProcessingQuality = ProcessingQualityType.automatic;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds the text that names the member at a layout mark, or returns null. mi.Loop is read
        /// without a null check and no exception is caught here, so failures reach the caller.
        /// </summary>
        public TextType CreateLayoutMarkingLabel(IParsedBeamWithCuts parsedBeam, MarkingInfo mi, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            // Uses the same two-perpendicular-curve rule as the marking. If it fails, no label is
            // produced and null is returned.
            var lpartI = mi.Loop.FindAll((x) => LineUtils.IsLinesPerpendicular(x, parsedBeam.ParsedBeam.LC_by_Solids));
            if (!lpartI.IsNullOrEmptyIList() && lpartI.Count == 2)
            {
                lpartI = CurveArrayUtils.OrderCurvesByDirection(lpartI, parsedBeam.ParsedBeam.LoctionLineDirection(), false);

                // Studs and sheathing-layer marks take their text side from the stud rules, and
                // all other members take it from the plate rules.
                uint referenceSideOfMarkText = GetTextReferenceSide((TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(mi.Beam?.E) || mi.MarkType == MarkingInfoType.OnLayerSheathing) ? frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionSide : frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionSide);
                // X is measured from the middle of the first ordered curve to
                // StartPlaneForDistance and stays in API units until CreateTextType converts it.
                // The marking itself instead measures from the curve to BP.
                var textStartXPosition = CutParsingHelperUtils.DistanceFromStart(lpartI.FirstOrDefault().GetMiddlePointOfCurve(), parsedBeam.ParsedBeam.BP.StartPlaneForDistance);
                // On the back faces the text starts at the full solid width, otherwise at zero.
                var textStartYPosition = (mi.Position == CutPosition.MemberBack || mi.Position == CutPosition.OnLayerSheathingBack) ? parsedBeam.ParsedBeam.W_by_Solids : 0;
                // Reference side 3 mirrors both the start offset and the vertical alignment, so
                // the text still grows into the beam. Both branches must be changed together.
                if (referenceSideOfMarkText == 3)
                {
                    textStartYPosition = (mi.Position == CutPosition.MemberBack || mi.Position == CutPosition.OnLayerSheathingBack) ? 0 : parsedBeam.ParsedBeam.W_by_Solids;
                }

                // Worked case for the rules above: a front-face mark with text side 2 starts at Y
                // zero with bottom alignment. The same mark with side 3 starts at W_by_Solids with
                // top alignment. A back-face mark reverses both.
                AlignmentVerticalType textAlignmentVertical = (mi.Position == CutPosition.MemberBack || mi.Position == CutPosition.OnLayerSheathingBack) ? AlignmentVerticalType.top : AlignmentVerticalType.bottom;
                if (referenceSideOfMarkText == 3)
                {
                    textAlignmentVertical = (mi.Position == CutPosition.MemberBack || mi.Position == CutPosition.OnLayerSheathingBack) ? AlignmentVerticalType.bottom : AlignmentVerticalType.top;
                }

                // Stays empty when no naming rule matches, for example a stud when only plate
                // naming is on. The method then returns null below.
                string markText = "";
                // Sheathing-layer marks are labelled with the CNC part number of the detail
                // element. All other marks use generated position names.
                if (mi.MarkType == MarkingInfoType.OnLayerSheathing && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
                {
                    // The sheathing branch is taken only when stud position naming is on.
                    // Otherwise a sheathing mark falls through to the member checks below, which
                    // test mi.Beam.
                    markText = mi.MarkingDetailElement.GetCNCPartNumber();
                }
                else
                {
                    // Plates and logs are tested before studs, so a member that matches both is
                    // named by the plate rules whenever plate naming is on.
                    if ((TotalFrameHelperUtils.IsPlateByContains(mi.Beam?.E) || BeamAutoParameterFiller.IsLog(mi.Beam?.E))
                        && frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers)
                    {
                        markText = frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GeneratePositionkName(mi.Beam?.E);
                    }
                    else if (TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(mi.Beam?.E) && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
                    {
                        markText = frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GeneratePositionkName(mi.Beam?.E);
                    }
                }

                // An empty or whitespace name yields no label.
                if (!string.IsNullOrWhiteSpace(markText))
                {
                    // The font size is given in API length units and is converted to millimetres
                    // inside CreateTextType.
                    return CreateTextType(textStartXPosition, textStartYPosition, referenceSideOfMarkText, markText, AlignmentHorizontalType.left,
                         textAlignmentVertical, AlignmentHorizontalType.left, 0.0328083989501312);
                }
            }
            // Reached when the loop lacks exactly two perpendicular curves or when no name was
            // generated.
            return null;
        }


        /// <summary>
        /// Chooses the plate or stud label rules for a framing member and delegates to the rules
        /// overload. Every exception, including one from name generation in that overload, is
        /// swallowed and gives null.
        /// </summary>
        public List<TextType> CreateBeamLabelMarking(IParsedBeam beamM, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {

            try
            {
                // A null configuration or marking configuration gives null. Plates and logs are
                // checked before studs, so a member matching both uses the plate rules when they
                // allow marking.
                if (frameAnalyzerConfig?.MarkingConfig != null)
                {
                    if (TotalFrameHelperUtils.IsPlateByContains(beamM.E) || BeamAutoParameterFiller.IsLog(beamM.E))
                    {
                        if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkMembers)
                        {
                            // When the plate rules forbid marking, execution falls through to the
                            // stud check, and a member that also counts as a stud may still be
                            // labelled.
                            return CreateBeamLabelMarking(beamM, frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules);
                        }
                    }
                    // Members that are neither plates, logs nor studs, and studs whose MarkMembers
                    // is off, get no label.
                    if (TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(beamM.E) && frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule
                             .MarkMembers)
                    {
                        return CreateBeamLabelMarking(beamM, frameAnalyzerConfig.MarkingConfig.StudsMarkingRules);
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Writes one member label from the given rules. There is no try here: a null rules or beam
        /// throws to the caller, and only the configuration overload catches it. An empty or
        /// whitespace name returns null, not an empty list.
        /// </summary>
        public List<TextType> CreateBeamLabelMarking(IParsedBeam beamM, CNCMarkingRule rules)
        {
            var markText = rules.GenerateMarkName(beamM.E);
            if (!string.IsNullOrWhiteSpace(markText))
            {
                // MarkingSide sets the BTLx side, for example Right gives 3. Across the beam the
                // label sits at half of b(): a b() of 0.4 API units gives a StartY converted from
                // 0.2.
                uint referenceSideOfMarkText = GetTextReferenceSide(rules.CommonNamingRule.MarkingSide);
                // The text is placed along the beam at the configured offset and across it at half
                // of b(), vertically centred.
                var text = CreateTextType(rules.MarkNamingRule.TextPositioningRule.TextPositionOffset, beamM.b() / 2, referenceSideOfMarkText, markText, AlignmentHorizontalType.left, AlignmentVerticalType.center, AlignmentHorizontalType.left, 0.0656167979002625);
                if (text != null)
                {
                    return new List<TextType>() { text };
                }
            }
            return null;
        }

        /// <summary>
        /// Same pattern as the member overload, but only CltPanelsMarkingRules are consulted.
        /// Panels have no plate or stud fallback.
        /// </summary>
        public List<TextType> CreateCltPanelLabelMarking(IParsedSheat sheatM, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {

            try
            {
                // Only the CLT panel rules apply here, and a missing MarkMembers counts as false.
                if (frameAnalyzerConfig?.MarkingConfig?.CltPanelsMarkingRules != null)
                {
                    if (frameAnalyzerConfig?.MarkingConfig?.CltPanelsMarkingRules?.CommonNamingRule?.MarkMembers ?? false)
                    {
                        return CreateCltPanelLabelMarking(sheatM, frameAnalyzerConfig.MarkingConfig.CltPanelsMarkingRules);
                    }
                }
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Mirrors the beam rules overload for a panel element. A null or blank generated name
        /// gives null, and exceptions are not caught here.
        /// </summary>
        public List<TextType> CreateCltPanelLabelMarking(IParsedSheat parsedSheat, CNCMarkingRule rules)
        {
            var markText = rules.GenerateMarkName(parsedSheat.E);
            if (!string.IsNullOrWhiteSpace(markText))
            {
                // Panel text uses the same side mapping, alignment and font size as member labels.
                // Only the cross position differs.
                uint referenceSideOfMarkText = GetTextReferenceSide(rules.CommonNamingRule.MarkingSide);
                // Panel labels start at zero across the panel, unlike beam labels, which are
                // centred.
                var text = CreateTextType(rules.MarkNamingRule.TextPositioningRule.TextPositionOffset, 0, referenceSideOfMarkText, markText, AlignmentHorizontalType.left, AlignmentVerticalType.center, AlignmentHorizontalType.left, 0.0656167979002625);
                if (text != null)
                {
                    return new List<TextType>() { text };
                }
            }
            return null;
        }


        /// <summary>
        /// Maps a configured marking side to a BTLx reference side number: Left 1, Bottom 2, Right
        /// 3, Top 4. CreateLayoutMarkingLabel relies on the value 3 to mirror its text placement.
        /// </summary>
        public uint GetTextReferenceSide(LayoutMarkingSideEnum markingSide)
        {
            // Side 2 is the fallback for any value not listed, so Bottom and unknown sides behave
            // the same.
            uint referenceSideOfMarkText = 2;
            switch (markingSide)
            {
                case LayoutMarkingSideEnum.Right:
                    referenceSideOfMarkText = 3;
                    break;
                case LayoutMarkingSideEnum.Left:
                    referenceSideOfMarkText = 1;
                    break;
                case LayoutMarkingSideEnum.Top:
                    referenceSideOfMarkText = 4;
                    break;
                case LayoutMarkingSideEnum.Bottom:
                    referenceSideOfMarkText = 2;
                    break;
            }
            return referenceSideOfMarkText;
        }

        /// <summary>
        /// Lengths are in API units and come out in millimetres rounded to 9 digits.
        /// </summary>
        public TextType CreateTextType(double lengthMeas, double crossMeas, uint referenceSide, string text, AlignmentHorizontalType alignmentHorizontal,
            AlignmentVerticalType alignmentVertical, AlignmentHorizontalType alignmentHorizontalMultiline = AlignmentHorizontalType.left, double fontSize = 0.0656167979002625)
        {
            // Every text is processed with automatic quality. Only position, side, content,
            // alignment and height vary between callers.
            var result = new TextType();
            result.Name = "Text";
            result.Process = BooleanType.yes;
            result.ProcessingQuality = ProcessingQualityType.automatic;
            result.ReferencePlaneID = referenceSide;
            // The whole string becomes a single line entry. It is not split on line breaks here.
            result.Text = new List<string>() { text };
            result.StartX = MyUnit.ConvertFromApiWithRoundingSpecified(lengthMeas, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
            result.StartY = MyUnit.ConvertFromApiWithRoundingSpecified(crossMeas, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
            // The default font size and the half-size value used for layout mark labels go through
            // the same length conversion, rounded to 9 digits, so the label height follows the
            // project's unit conversion.
            result.TextHeight = MyUnit.ConvertFromApiWithRoundingSpecified(fontSize, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
            // A font size of zero switches on automatic text height. TextHeight is still written,
            // as zero.
            if (DoubleUtilities.IsDoublesEqual(fontSize, 0))
            {
                result.TextHeightAuto = BooleanType.yes;
            }
            // The multiline alignment has a default of left, and every caller in this class also
            // passes left explicitly.
            result.AlignmentHorizontal = alignmentHorizontal;
            result.AlignmentVertical = alignmentVertical;
            result.AlignmentMultiline = alignmentHorizontalMultiline;
            return result;
        }

        /// <summary>
        /// Writes an end cut as a JackRafterCut. Angle comes from the cut's Angle and Inclination
        /// from its Bevel, both in degrees rounded to 2 digits. StartX is the distance from Start1,
        /// rounded to 9 digits.
        /// </summary>
        public JackRafterCutType CreateSawCutOperation(IParsedElement beamM, MachineOperation cI)
        {
            try
            {
                // The saw cut is always placed on reference side 2 at depth and cross offset zero.
                // Only a Start1 position gives start orientation; every other position gives end.
                return new JackRafterCutType()
                {
                    Name = "Cut",
                    ProcessingQuality = ProcessingQualityType.automatic,
                    Process = BooleanType.yes,
                    Priority = 0,
                    Recess = RecessType.automatic,
                    ReferencePlaneID = 2,
                    Orientation = cI.Position == CutPosition.Start1 ? OrientationType.start : OrientationType.end,
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = 0,
                    StartDepth = 0
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Orientation is inverted from the parsed direction: a cut facing VectorDirection.End is
        /// written with start orientation, and any other direction with end. The profile, end slot,
        /// tenon and dovetail tenon builders use the same inversion.
        /// </summary>
        public DoubleCutType CreateDoubleCut(IParsedElement beamM, VCutOperation cI)
        {
            try
            {
                // StartY is the distance of the cut centre from the right side. The reference
                // plane comes from ReferenceSide1, not from a Position.
                return new DoubleCutType()
                {
                    Name = "Double Cut",
                    ProcessingQuality = ProcessingQualityType.automatic,
                    Process = BooleanType.yes,
                    Priority = 0,
                    Recess = RecessType.automatic,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.ReferenceSide1),
                    Orientation = cI.Orientation == VectorDirection.End ? BTLxXml.OrientationType.start : BTLxXml.OrientationType.end,
                    Angle1 = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle1, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Angle2 = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle2, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination1 = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel1, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination2 = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel2, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),

                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutCenterDistanceFromRightSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),

                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Needs the host as well as the cut, because the face normals must be expressed in the
        /// host's XYZ frame. The side is fixed at 2, and StartDepth is taken from
        /// CutCenterDistanceFromRightSide.
        /// </summary>
        public TriangleCutType CreateTriangleCut(IParsedHost parsedHost, IParsedBeam beamM, VCutOperation cI)
        {
            try
            {
                var result = new TriangleCutType()
                {
                    Name = "Triangle Cut",
                    ProcessingQuality = ProcessingQualityType.automatic,
                    Process = BooleanType.yes,
                    Priority = 0,
                    Recess = RecessType.automatic,
                    ReferencePlaneID = 2,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CrossMeas1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutCenterDistanceFromRightSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),

                };

                // Cut face normals are rotated into the host's XYZ frame and normalised before
                // being written. The cut must have at least two faces, otherwise the exception
                // returns null.
                var n1 = parsedHost.RotationToXYZTransform.OfVector(cI.CutFaces[0].N).Normalize();
                var n2 = parsedHost.RotationToXYZTransform.OfVector(cI.CutFaces[1].N).Normalize();
                // Only the first two faces are written, and any further faces are ignored.
                result.Normal1X = n1.X;
                result.Normal1Y = n1.Y;
                result.Normal1Z = n1.Z;
                result.Normal2X = n2.X;
                result.Normal2Y = n2.Y;
                result.Normal2Z = n2.Z;
                return result;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// The birds mouth always starts at Y zero with start orientation and a 90 degree angle.
        /// StartDepth and Depth both come from DepthOfConnectionEdgeToCutPositionSide, and the
        /// counterpart sizes are zero.
        /// </summary>
        public BirdsMouthType CreateBirdsMouthCut(IParsedElement beamM, BirdMouthSimple cI)
        {
            try
            {
                return new BirdsMouthType()
                {
                    Name = "Birds Mouth",
                    RafterNailHole = BooleanType.no,
                    Process = BooleanType.yes,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Orientation = OrientationType.start,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = 0,
                    HeightCounterPart = 0,
                    WidthCounterPart = 0,
                    Recess = RecessType.automatic,
                    ProcessingQuality = ProcessingQualityType.automatic,
                    StartDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DepthOfConnectionEdgeToCutPositionSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DepthOfConnectionEdgeToCutPositionSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Angle = 90,

                    Inclination1 = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Inclination1, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination2 = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Inclination2, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9)
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Drilling values are rounded to 2 digits, which is coarser than the 9 digits most length
        /// fields here use. Depth is always limited, so the Depth value bounds the hole.
        /// </summary>
        public DrillingType CreateDrillCut(IParsedElement beamM, DrillCut cI)
        {
            try
            {
                return new DrillingType()
                {
                    Name = "Drilling",
                    Process = BooleanType.yes,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CrossMeas1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Diameter = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Diameter, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    DepthLimited = BooleanType.yes
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Every arch is written as concave. The cut's depth becomes the camber and its length the
        /// arch length, both rounded to 2 digits.
        /// </summary>
        private RoundArchType CreateArcCutOperation(IParsedElement parsedElement, ArcCut cI)
        {
            try
            {
                return new RoundArchType()
                {
                    Name = "Round Arch",
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    ArcShape = ArcShapeType.concave,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Camber = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Process = BooleanType.yes,
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Both radii are half the contour length, and both rotations are 90 degrees. Example: a
        /// ContourLegth of 0.2 API units gives Radius1 and Radius2 converted from 0.1 each. Depth
        /// comes from DistanceFromReferenceSide.
        /// </summary>
        private ProcessingBaseType CreateProfileContourOperation(IParsedElement parsedElement, ProfileCotour cI)
        {
            try
            {
                return new ProfileFrontType()
                {
                    Process = BooleanType.yes,
                    Name = "Profile Front",
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Orientation = cI.Orientation == VectorDirection.End ? OrientationType.start : OrientationType.end,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    StartRotation = 0,
                    Rotation1 = 90,
                    Rotation2 = 90,
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Radius1 = MyUnit.ConvertFromApiWithRoundingSpecified(cI.ContourLegth / 2, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Radius2 = MyUnit.ConvertFromApiWithRoundingSpecified(cI.ContourLegth / 2, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    ArcShape = ArcShapeType.concave,
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Orientation is always start and Width is zero. The lap's Inclination is read from
        /// RotationAngle, not from a bevel.
        /// </summary>
        public LapType CreateSeatCut(IParsedElement beamM, SeatCut cI)
        {
            try
            {
                return new LapType()
                {
                    Name = "Lap Joint",
                    Process = BooleanType.yes,
                    Orientation = OrientationType.start,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Width = 0,
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.RotationAngle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2)
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Fills each lap depth and length from Lap1 to Lap4, in the order reference side, opposite
        /// side, reference edge, opposite edge. A missing lap writes zero depth and length. The lap
        /// position is always symmetric, and the side-lap depth is left unspecified.
        /// </summary>
        public LogHouseJointType CreateBlockHouseHalfLapCut(IParsedElement beamM, BlockHouseHalfLapBTL cI)
        {
            try
            {
                return new LogHouseJointType()
                {
                    Name = "Log House Joint",
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    LapPosition = LogLapPositionType.symmetric,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    DepthSideLaps = 0,
                    DepthSideLapsSpecified = false,
                    SideLapsLimited = BooleanType.no,
                    DepthRefSide = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap1?.CutDepth ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    LengthRefSide = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap1?.CutLenght ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    DepthOppSide = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap2?.CutDepth ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    LengthOppSide = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap2?.CutLenght ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    DepthRefEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap3?.CutDepth ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    LengthRefEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap3?.CutLenght ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    DepthOppEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap4?.CutDepth ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    LengthOppEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Lap4?.CutLenght ?? 0, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Drillhole = BooleanType.no,
                    ArcCenter = 0,
                    ArcDepth = 0,
                    ArcRefEdgeStart = BooleanType.no,
                    ArcOppEdgeStart = BooleanType.no,
                    ArcOppEdgeEnd = BooleanType.no,
                    ArcRefEdgeEnd = BooleanType.no
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Takes its measures from the P fields of the cut instead of the Lap objects. Equal shifts
        /// give a symmetric lap, a positive Lap3Shift gives start, and anything else gives end.
        /// Example: shifts of 0.1 and 0 give start, and shifts of -0.1 and 0 give end. A zero P03
        /// leaves the side-lap depth unspecified and unlimited.
        /// </summary>
        public LogHouseJointType CreateBlockHouseHalfLapCutByDetail(IParsedElement beamM, BlockHouseHalfLapBTL cI)
        {
            try
            {
                return new LogHouseJointType()
                {
                    Name = "Log House Joint",
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    LapPosition = DoubleUtilities.IsDoublesEqual(cI.Lap3Shift, cI.Lap4Shift) ? LogLapPositionType.symmetric : cI.Lap3Shift > 0 ? LogLapPositionType.start : LogLapPositionType.end,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    DepthSideLaps = MyUnit.ConvertFromApiWithRoundingSpecified(cI.P03, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    DepthSideLapsSpecified = DoubleUtilities.IsDoublesEqual(cI.P03, 0) ? false : true,
                    SideLapsLimited = DoubleUtilities.IsDoublesEqual(cI.P03, 0) ? BooleanType.no : BooleanType.yes,
                    DepthRefSide = MyUnit.ConvertFromApiWithRoundingSpecified(cI.P08, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    LengthRefSide = MyUnit.ConvertFromApiWithRoundingSpecified(cI.P09, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    DepthOppSide = MyUnit.ConvertFromApiWithRoundingSpecified(cI.P10, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    LengthOppSide = MyUnit.ConvertFromApiWithRoundingSpecified(cI.P11, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    DepthRefEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.P12, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    LengthRefEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.P13, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    DepthOppEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.P14, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    LengthOppEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.P15, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 2),
                    Drillhole = BooleanType.no,
                    ArcCenter = 0,
                    ArcDepth = 0,
                    ArcRefEdgeStart = BooleanType.no,
                    ArcOppEdgeStart = BooleanType.no,
                    ArcOppEdgeEnd = BooleanType.no,
                    ArcRefEdgeEnd = BooleanType.no
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// A plain housing is a square mortise with no corner radius. The cut's Angle is the only
        /// angle written.
        /// </summary>
        public MortiseType CreateHousing(IParsedElement beamM, HousingCut cI)
        {
            try
            {
                return new MortiseType()
                {
                    Name = "Housing",
                    Shape = TenonShapeType.square,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Process = BooleanType.yes,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    ShapeRadius = 0,
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// The pocket has every tilt and its internal angle fixed at 90 degrees. Only StartDepth,
        /// taken from CutDepth, sets how deep it goes, and Inclination comes from RotationAngle.
        /// </summary>
        public PocketType CreatePocketFromHousing(IParsedElement beamM, HousingCut cI)
        {
            try
            {
                return new PocketType()
                {
                    Name = "Pocket",
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Process = BooleanType.yes,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    InternalAngle = 90,
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.RotationAngle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    TiltStartSide = 90,
                    TiltEndSide = 90,
                    TiltRefSide = 90,
                    TiltOppSide = 90,
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Writes the same housing fields as CreateHousing, but reads them from a RectHoleCut.
        /// </summary>
        public MortiseType CreateHousingRectHole(IParsedElement beamM, RectHoleCut cI)
        {
            try
            {
                return new MortiseType()
                {
                    Name = "Housing",
                    Shape = TenonShapeType.square,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Process = BooleanType.yes,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    ShapeRadius = 0,
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Slot at a beam end. StartDepth comes from DistanceFromCutPositionPlane, Inclination from
        /// Rotation and AngleRefPoint from Bevel, and orientation uses the inverted mapping.
        /// </summary>
        public SlotType CreateSlotCut(IParsedElement analyzedBeamParsedBeam, EndSlotCut cI)
        {
            try
            {
                return new SlotType()
                {
                    Name = "Slot Front",
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Process = BooleanType.yes,
                    Orientation = cI.Orientation == VectorDirection.End ? OrientationType.start : OrientationType.end,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromCutPositionPlane, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Thickness = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Rotation, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    AngleRefPoint = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2)
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Slot for an EndSlot cut. Orientation is fixed to start, StartDepth is not set, and
        /// Inclination, AngleRefPoint and AngleOppPoint are all fixed at 90 degrees.
        /// </summary>
        public SlotType CreateSlotCut(IParsedElement analyzedBeamParsedBeam, RectHoleCut cI)
        {
            try
            {
                return new SlotType()
                {
                    Name = "Slot",
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Process = BooleanType.yes,
                    Orientation = OrientationType.start,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Thickness = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = 90,
                    AngleRefPoint = 90,
                    AngleOppPoint = 90
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Shape goes through ConvertToTenonShape, so an unlisted shape is written as round. The
        /// corner radius is written as ShapeRadius.
        /// </summary>
        public MortiseType CreateMortiseCut(IParsedElement beamM, MortiseCut cI)
        {
            try
            {
                return new MortiseType()
                {
                    Name = "Mortise",
                    Shape = ConvertToTenonShape(cI.Shape),
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Process = BooleanType.yes,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLenght, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    ShapeRadius = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CornerRadius, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2)
                };
            }
            catch
            {
            }
            return null;
        }


        /// <summary>
        /// The tenon's Height is read from the cut's Depth, Rotation from Rotation and Inclination
        /// from Bevel. Lengths keep 9 digits and angles 2.
        /// </summary>
        public TenonType CreateTenonCut(IParsedElement beamM, Tenon cI)
        {
            try
            {
                return new TenonType()
                {
                    Name = "Tenon",
                    Shape = ConvertToTenonShape(cI.Shape),
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Process = BooleanType.yes,
                    Orientation = cI.Orientation == VectorDirection.End ? BTLxXml.OrientationType.start : OrientationType.end,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.StartDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Length, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Width, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Height = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    ShapeRadius = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Radius, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Rotation = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Rotation, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Shape is always rounded, and StartDepth and Height both come from Depth. The reference
        /// side call passes true as a second argument, unlike every other builder here.
        /// </summary>
        public DovetailTenonType CreateDovetailTenonCut(IParsedElement beamM, TenonFromDovetailMortiseDetail cI)
        {
            try
            {
                // ConeAngle is half of the cut's Cone: a Cone of 20 degrees is written as 10.
                var result = new DovetailTenonType()
                {
                    Name = "Dovetail Tenon",
                    Shape = TenonShapeType.rounded,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position, true),
                    Process = BooleanType.yes,
                    Orientation = cI.Orientation == VectorDirection.End ? BTLxXml.OrientationType.start : OrientationType.end,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CrossMeas, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLength, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Width, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Height = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    LengthLimitedBottom = BooleanType.yes,
                    LengthLimitedTop = BooleanType.yes,
                    ConeAngle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Cone / 2, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    ConeAngleSpecified = true,
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Rotation = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Rotation, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                };
                // A zero rotation or bevel in the model is written as 90 degrees, not 0. The check
                // uses the raw API value before conversion.
                if (DoubleUtilities.IsDoublesEqual(cI.Rotation, 0)) result.Rotation = 90;
                if (DoubleUtilities.IsDoublesEqual(cI.Bevel, 0)) result.Inclination = 90;
                return result;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Maps Radius, Square and Rounded to their BTLx names. It is used by the mortise and tenon
        /// builders only.
        /// </summary>
        private TenonShapeType ConvertToTenonShape(MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.TenonShape cIShape)
        {
            switch (cIShape)
            {
                case MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.TenonShape.Radius: return TenonShapeType.radius;
                case MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.TenonShape.Square: return TenonShapeType.square;
                case MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes.TenonShape.Rounded: return TenonShapeType.rounded;
                // Any shape not listed is written as round.
                default: return TenonShapeType.round;
            }
        }

        /// <summary>
        /// StartX is zero and only the start is limited. StartY comes from CutDepth and StartDepth
        /// from DepthV. An inclination that SetHipRidgeCutSideAngle leaves unset keeps the type's
        /// default.
        /// </summary>
        public RidgeValleyCutType CreateRidgeValleyCut(IParsedElement beamM, MachineOperation cI)
        {
            try
            {
                var sawCut = new RidgeValleyCutType()
                {
                    Name = "Ridge or Valley Cut",
                    ProcessingQuality = ProcessingQualityType.automatic,
                    Process = BooleanType.yes,
                    Priority = 0,
                    Recess = RecessType.automatic,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    StartX = 0,
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DepthV, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    EndLimited = BooleanType.no,
                    StartLimited = BooleanType.yes,
                };
                // The main cut and its combined partner each set one side inclination. If both
                // report the same face side, the partner's angle overwrites the main one.
                SetHipRidgeCutSideAngle(sawCut, cI.CutFaceSide, MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2));
                // When this is reached from CalculateCut, a partner is always present. The check
                // matters only for direct callers of this public method.
                if (cI.CombinedCut != null)
                {
                    SetHipRidgeCutSideAngle(sawCut, cI.CombinedCut.CutFaceSide, MyUnit.ConvertFromApiWithRoundingSpecified(cI.CombinedCut.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2));
                }
                return sawCut;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Writes the angle unchanged. No sign is applied here, unlike in CreateLongitudinalCut.
        /// </summary>
        public void SetHipRidgeCutSideAngle(RidgeValleyCutType sawCut, PositionSide cutFaceSide, double angle)
        {
            // Only Right maps to the opposite side; every other side value, not just Left, sets
            // the reference side.
            if (cutFaceSide == PositionSide.Right)
            {
                sawCut.InclinationOppSide = angle;
            }
            else
            {
                sawCut.InclinationRefSide = angle;
            }
        }

        /// <summary>
        /// Example: an angle of 30 degrees on a Right face is written as -30, and on a Left face as
        /// 30.
        /// </summary>
        public LongitudinalCutType CreateLongitudinalCut(IParsedElement beamM, MachineOperation cI)
        {
            try
            {
                var sawCut = new LongitudinalCutType()
                {
                    Name = "Longitudinal Cut",
                    ProcessingQuality = ProcessingQualityType.automatic,
                    Process = BooleanType.yes,
                    Priority = 0,
                    Recess = RecessType.automatic,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    StartX = 0,
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DepthV, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    EndLimited = BooleanType.no,
                    StartLimited = BooleanType.yes,

                };

                // A left face keeps the angle and any other side negates it before conversion, so
                // the inclination sign records the side.
                if (cI.CutFaceSide == PositionSide.Left)
                {
                    sawCut.Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
                }
                else
                {
                    sawCut.Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(-cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2);
                }
                // This overrides the default and limits the depth to DepthV.
                sawCut.DepthLimited = BooleanType.yes;
                return sawCut;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Lengths here are rounded to 1 digit and angles to 2. AngleLeft feeds the reference edge
        /// and AngleRight the opposite edge, both unchanged.
        /// </summary>
        public HipValleyRafterNotchType CreateSlopingBirdsmouth(IParsedElement beamM, BirdMouthHipValley cI)
        {
            try
            {
                var hipCut = new HipValleyRafterNotchType()
                {
                    Name = "Hip Rafter Notch",
                    ProcessingQuality = ProcessingQualityType.automatic,
                    Process = BooleanType.yes,
                    Priority = 0,
                    Recess = RecessType.automatic,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutCenterDistanceFromRightSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
                    RafterNailHole = BooleanType.no,
                    AngleRefEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.AngleLeft, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    AngleOppEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.AngleRight, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    StartDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.RidgeHeight, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
                    WidthCounterPartRefEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.PurlinLeft, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
                    WidthCounterPartOppEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.PurlinRight, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),

                };

                // For a one-sided notch the missing edge angle (zero) copies the other one. If
                // both are zero they stay zero.
                if (cI.OneSided)
                {
                    // Example: AngleRefEdge 0 and AngleOppEdge 45 become 45 and 45. The second
                    // check then sees 45 and leaves it alone, so the order matters only when
                    // exactly one angle is zero.
                    if (DoubleUtilities.IsDoublesEqual(hipCut.AngleRefEdge, 0)) hipCut.AngleRefEdge = hipCut.AngleOppEdge;
                    if (DoubleUtilities.IsDoublesEqual(hipCut.AngleOppEdge, 0)) hipCut.AngleOppEdge = hipCut.AngleRefEdge;
                }
                return hipCut;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Valley notches mirror both edge angles as 180 minus the converted value, so an AngleLeft
        /// of 60 degrees is written as 120. A zero angle therefore becomes 180, and no one-sided
        /// fill is done.
        /// </summary>
        public HipValleyRafterNotchType CreateValleyRafterBirdsmouth(IParsedElement beamM, BirdMouthHipValley cI)
        {
            try
            {
                return new HipValleyRafterNotchType()
                {
                    Name = "Valley Rafter Notch",
                    ProcessingQuality = ProcessingQualityType.automatic,
                    Process = BooleanType.yes,
                    Priority = 0,
                    Recess = RecessType.automatic,
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutCenterDistanceFromRightSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
                    RafterNailHole = BooleanType.no,
                    AngleRefEdge = 180 - MyUnit.ConvertFromApiWithRoundingSpecified(cI.AngleLeft, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    AngleOppEdge = 180 - MyUnit.ConvertFromApiWithRoundingSpecified(cI.AngleRight, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Bevel, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    StartDepth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.RidgeHeight, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
                    WidthCounterPartRefEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.PurlinLeft, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),
                    WidthCounterPartOppEdge = MyUnit.ConvertFromApiWithRoundingSpecified(cI.PurlinRight, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 1),

                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// The name follows the cut type: DovetailMortiseCLT gives Dovetail Mortise, and
        /// DovetailMortiseByCLTLayers gives Dovetail Mortise Front. StartY comes from CrossMeas,
        /// the shape is always square, and ConeAngle is half of Cone.
        /// </summary>
        private ProcessingBaseType CreateDovetailMortiseCLT(IParsedElement parsedElement, DovetailMortise cI)
        {
            try
            {
                return new DovetailMortiseType()
                {
                    Name = cI.Type == CutType.DovetailMortiseCLT ? "Dovetail Mortise" : "Dovetail Mortise Front",
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Process = BooleanType.yes,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CrossMeas, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLength, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Rotation, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    ConeAngle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Cone / 2, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    ConeAngleSpecified = true,
                    ShapeRadius = 0,
                    Shape = TenonShapeType.square,
                    LengthLimitedBottom = BooleanType.no,
                    LimitationTop = LimitationTopType.unlimited
                };
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Unlike the CLT builder, StartY comes from DistanceFromReferenceSide, and the shape
        /// follows the cut: Square stays square and anything else becomes rounded. The start depth
        /// and both offsets are zero.
        /// </summary>
        private ProcessingBaseType CreateDovetailMortise(IParsedElement parsedElement, DovetailMortise cI)
        {
            try
            {
                return new DovetailMortiseType()
                {
                    Name = "Dovetail Mortise",
                    ReferencePlaneID = BtlxFormat.GetRederenceSide(cI.Position),
                    Process = BooleanType.yes,
                    StartX = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromStart1, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    StartY = MyUnit.ConvertFromApiWithRoundingSpecified(cI.DistanceFromReferenceSide, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Length = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutLength, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Depth = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Width = MyUnit.ConvertFromApiWithRoundingSpecified(cI.CutWidth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9),
                    Angle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Angle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    Inclination = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Rotation, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    ConeAngle = MyUnit.ConvertFromApiWithRoundingSpecified(cI.Cone / 2, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.CurrentProjectDocument, 2),
                    ConeAngleSpecified = true,
                    ShapeRadius = 0,
                    Shape = cI.Shape == TenonShape.Square ? TenonShapeType.square : TenonShapeType.rounded,
                    LengthLimitedBottom = BooleanType.no,
                    LimitationTop = LimitationTopType.unlimited,
                    StartDepth = 0,
                    StartOffset = 0,
                    EndOffset = 0,
                };
            }
            catch
            {
            }
            return null;
        }


        /// <summary>
        /// Any failure, such as a missing ProfileContour or an empty contour loop, is caught and
        /// returns null.
        /// </summary>
        private ProcessingBaseType CreateSimpleFreeContourCut(IParsedElement parsedElement, FreeContourCut ci)
        {
            try
            {
                // The planes are combined from two sources: left, right and top come from the
                // element, while the right-side plane and the front and back come from the
                // contour. This puts contour points in the element's frame but limits them to the
                // contour's own depth.
                var bp = new BoundingPlanes(parsedElement.BP.Left, parsedElement.BP.Right, parsedElement.BP.Top, ci.RightSidePlane, ci.ProfileContour.BP.Front, ci.ProfileContour.BP.Back);
                // The loop is passed as model-space curves. The start of the first curve becomes
                // the contour start point.
                var fc = CreateSimpleContourType(bp, ci.ProfileContour.ContourLoop);
                if (fc != null)
                {
                    var result = new FreeContourType()
                    {
                        Name = "Free Contour",
                        ReferencePlaneID = BtlxFormat.GetRederenceSide(ci.Position),
                        Process = BooleanType.yes
                    };
                    var item = new FreeContourTypeContour();
                    // Depth is the cut depth in millimetres rounded to 9 digits, while contour
                    // points are rounded by ConvertFromApiWithRounding.
                    item.Depth = MyUnit.ConvertFromApiWithRoundingSpecified(ci.CutDepth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.CurrentProjectDocument, 9);
                    // Depth is bounded by the cut depth. A null result from the contour builder
                    // skips the whole free contour and returns null.
                    item.DepthBounded = BooleanType.yes;
                    // The start point and segments are moved from the SimpleContourType into the
                    // contour item. The SimpleContourType itself is not written.
                    item.StartPoint = fc.StartPoint;
                    item.Items = fc.Items;
                    result.Item = item;
                    return result;
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Public and without a try, so a null or empty list throws to the caller. Every point is
        /// measured against parsedElementBp and given in millimetres.
        /// </summary>
        public SimpleContourType CreateSimpleContourType(BoundingPlanes parsedElementBp, List<Curve> contourCurves)
        {
            var result = new SimpleContourType();

            // The contour start point is written with Y and Z swapped, as every point in this
            // method is. The recalculated Z goes to BTLx Y and the recalculated Y goes to BTLx Z,
            // so change all of them together or none.
            var firstpoint = RecalculatePointBySheat(parsedElementBp, contourCurves[0].EndPoint(0));
            result.StartPoint = new PointType() { X = firstpoint.X, Y = firstpoint.Z, Z = firstpoint.Y };

            var items = new List<LineType>();
            // Tracks the chain end in model coordinates, before recalculation, so the direction
            // test compares raw points.
            var previuosPoint = contourCurves[0].EndPoint(0);
            // Requires a non-empty list of curves that join end to end; the first curve is read
            // before the loop without a check. Each curve emits only its end point, because its
            // start is the previous end point or the start point set above.
            for (int i = 0; i < contourCurves.Count; i++)
            {
                Curve contourCurve = contourCurves[i];
                // Curves may come in either direction. When a curve ends at the previous point, it
                // is reversed so its start joins the chain. Without this the emitted end point
                // would repeat the point already written and the contour would break.
                if (contourCurve.EndPoint(1).AreEqual(previuosPoint)) contourCurve = contourCurve.CreateReversed();
                // Example: an open loop given as A to B, then C to B, then C to D. The second
                // curve ends at B, so it is reversed to B to C and C is emitted. The third is kept
                // and D is emitted. A curve touching neither end is kept as given.
                previuosPoint = contourCurve.EndPoint(1);
                // An arc is written as a point on the arc plus its end point. Any other curve type
                // is written as a straight line to its end point, so a spline would be flattened
                // to a chord.
                if (contourCurve is Arc)
                {
                    var arcType = new ArcType();
                    // The middle point, together with the previous end and this end, gives three
                    // points, and three points determine the arc.
                    var pointOnArc = RecalculatePointBySheat(parsedElementBp, contourCurve.MiddlePoint());
                    arcType.PointOnArc = new PointType() { X = pointOnArc.X, Y = pointOnArc.Z, Z = pointOnArc.Y };

                    var lastpoint = RecalculatePointBySheat(parsedElementBp, contourCurve.EndPoint(1));
                    arcType.EndPoint = new PointType() { X = lastpoint.X, Y = lastpoint.Z, Z = lastpoint.Y };
                    items.Add(arcType);
                }
                else
                {
                    var lineType = new LineType();
                    var lastpoint = RecalculatePointBySheat(parsedElementBp, contourCurve.EndPoint(1));
                    lineType.EndPoint = new PointType() { X = lastpoint.X, Y = lastpoint.Z, Z = lastpoint.Y };
                    items.Add(lineType);
                }
            }
            result.Items = items;
            return result;
        }

        private XYZ RecalculatePointBySheat(BoundingPlanes sheatBp, XYZ p)
        {
            // The point is measured from the Left, Front and Bottom planes of the given bounds and
            // then converted to millimetres with rounding. The returned XYZ is therefore in
            // millimetres, not API units, so it must not be fed back into model geometry.
            var res1 = ModelParsingUtils.RecalculatePointByPlanes(_docH.Doc, p, sheatBp.Left, sheatBp.Front, sheatBp.Bottom, -1, -1, -1, true);
            // Each coordinate is converted and rounded on its own, so the result is a plain triple
            // of millimetre values in the Left, Front and Bottom frame.
            var res = new XYZ(MyUnit.ConvertFromApiWithRounding(res1.X, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                _docH.CurrentProjectDocument, true, true),
                MyUnit.ConvertFromApiWithRounding(res1.Y, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                    _docH.CurrentProjectDocument, true, true),
                MyUnit.ConvertFromApiWithRounding(res1.Z, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length,
                    _docH.CurrentProjectDocument, true, true));
            return res;
        }


        /// <summary>
        /// Adds layout marking for beam if it has.
        /// This operation Defines layout markings for various elements, such as notches and drillings.
        /// </summary>
        public List<Tuple<MarkingType, TextType>> AddPositionMarkings(IParsedBeamWithCuts analyzedBeam, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            // Each accepted marking yields one tuple, and either item may be null. A null marking
            // means the position line is suppressed, and a null text means no label.
            var result = new List<Tuple<MarkingType, TextType>>();
            // Each MarkingInfo supplies the face loop, position, member, mark type and bounding
            // flag used below.
            var markings = analyzedBeam.ParsedBeam.BeamMarkings();
            foreach (var mi in markings)
            {
                // The marking is built before any setting is checked, so geometry is evaluated
                // even for markings that are later set to null.
                var marking = CreateLayoutMarkingOperation(analyzedBeam, mi.Position, mi.Loop);
                // Markings with negative StartX or Width are skipped entirely. A marking whose
                // face lacked exactly two perpendicular curves still passes here, because its
                // StartX and Width keep their default values.
                if (marking != null && DoubleUtilities.IsMoreOrEqual(marking.StartX, 0) && DoubleUtilities.IsMoreOrEqual(marking.Width, 0))
                {
                    // frameAnalyzerConfig and its MarkingConfig are read without null checks, and
                    // nothing in this method is caught.
                    TextType text = null;

                    // A label is built only when plates or studs have position naming switched on.
                    // CreateLayoutMarkingLabel itself still checks which of the two applies to
                    // this member.
                    if (frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.MarkPositionMembers ||
                        frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.MarkPositionMembers)
                    {
                        // The label's own rule checks decide between plate and stud naming, so the
                        // result here can still be null.
                        text = CreateLayoutMarkingLabel(analyzedBeam, mi, frameAnalyzerConfig);
                    }

                    // Studs and sheathing-layer marks obey the stud print setting. Everything
                    // else, including logs and plates, obeys the plate setting. When printing is
                    // off, the line is dropped but the label is kept.
                    if ((TotalFrameHelperUtils.IsStudByContainsOrEmptyUsage(mi.Beam?.E) || mi.MarkType == MarkingInfoType.OnLayerSheathing)
                        && !frameAnalyzerConfig.MarkingConfig.StudsMarkingRules.CommonNamingRule.PrintMembersPositions)
                    {
                        marking = null;
                    }
                    else
                    {
                        // A stud or sheathing mark with stud printing on also reaches this check,
                        // so it keeps its line only when plate printing is on as well.
                        if (!frameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.CommonNamingRule.PrintMembersPositions)
                        {
                            marking = null;
                        }
                    }
                    // The marking line is emitted only when the mark lies on the bounding, while
                    // the label is emitted regardless.
                    var markTuple = new Tuple<MarkingType, TextType>(mi.IsOnBounding ? marking : null, text);
                    // Tuples keep the order of BeamMarkings. A tuple whose two items are both null
                    // is still added.
                    result.Add(markTuple);
                }
            }
            return result;
        }

        /// <summary>
        /// Reads StartX by reflection from any processing object. Zero is returned for null, a
        /// missing property, or a value that is not a boxed double.
        /// </summary>
        public double GetLenghtMeas(object x)
        {
            try
            {
                var t = x.GetType();
                // Looks up a public property by name on the runtime type, so it works for any
                // processing class that declares StartX.
                var pi = t.GetProperty("StartX");
                if (pi != null)
                {
                    // The cast succeeds only for a boxed double. Any other value type, or a null
                    // value, throws on unboxing and is caught, which gives zero.
                    return (double)pi.GetValue(x);
                }
            }
            catch
            {
            }
            return 0;
        }
    }
}
