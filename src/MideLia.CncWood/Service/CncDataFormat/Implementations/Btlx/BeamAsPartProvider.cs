/*
 * Builds one BTLx part record for a single parsed beam in a layer of a framed host. Provide only
 * unpacks its arguments. CreateBeamPart fills in identity and marking fields, the part's
 * placement, and its dimensions converted to millimetres. It then turns the beam's cuts, label
 * markings and position markings into an ordered list of processings. The beam's Cuts list is
 * changed in place: it is grouped, sorted, and matching seat cuts are merged. Any exception while
 * building makes the result null rather than a partly filled part.
 */
using MideLia.CncUtils.Code.CncClasses.BtlxClasses.Classes;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers;
using BTLxXml;
using System;
using MideLia.Revit.UnitUtilities;
using BTLxXml.FRAMECut.Classes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using MideLia.GeometryAnalyzer.Enums;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using MideLia.Revit.Extentions.Extensions.Classes;
using MideLia.Utilities.Comparers;
using System.Collections.Generic;
using System.Linq;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.Models;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.Cuts.AlongSideCutParsers;
using MideLia.Revit.FramingExtensions4D.Classes.Framing;
using MideLia.Utilities;
using Ac.Mui.Properties;
using MideLia.CncWood.Models.IncludeModels;
using MideLia.Common.ValueProviders.Interfaces;
using MideLia.CncWood.FrameData;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.CncWood.Utils;
using MideLia.ElementExtentions;

namespace MideLia.CncWood.Service.CncDataFormat.Implementations.Btlx
{
    /// <summary>
    /// Called through either interface; both paths end in CreateBeamPart, so the two give the same
    /// result for the same arguments.
    /// </summary>
    public class BeamAsPartProvider: IBeamAsPartProvider, IValueProvider<BeamAsPartProviderArgs, PartType>
    {
        /// <summary>
        /// Supplies CurrentProjectDocument to every unit conversion below, so all lengths and
        /// coordinates are converted against the same project document.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Turns each cut into a BTLx processing and builds the label and position markings that
        /// are appended after the cuts.
        /// </summary>
        private BtlxCutsManager _btlxCutsManager;

        public BeamAsPartProvider(DocumentContainer docH, BtlxCutsManager btlxCutsManager)
        {
            _docH = docH;
            _btlxCutsManager = btlxCutsManager;
        }

        /// <summary>
        /// Returns null when the part cannot be built, because CreateBeamPart swallows every
        /// exception.
        /// </summary>
        public PartType Provide(BeamAsPartProviderArgs item)
        {
            return CreateBeamPart(
                item.Frame,
                item.Layer,
                item.Beam);
        }

        /// <summary>
        /// Has side effects on analyzedBeam: its Cuts list is regrouped, re-sorted and may have
        /// seat cuts replaced by merged block-house cuts, so callers see the changed list
        /// afterwards.
        /// </summary>
        private PartType CreateBeamPart(IParsedHost parsedHost, IParsedLayer layer, IParsedBeamWithCuts analyzedBeam)
        {
            try
            {
                PartType beamPart = new PartType();

                //Добавляем в результирующий объект ссылку на конкретную базу в панели
                beamPart.ParsedBeam = analyzedBeam;

                #region Extended Parameters Planning

                // CornerPoints is called again below for the reference point rather than reusing
                // this stored value.
                beamPart.CornerPoints = analyzedBeam.ParsedBeam.CornerPoints();

                #endregion Extended Parameters Planning


                // UID and SingleMemberNumber come from the same integer, so the two fields always
                // match.
                beamPart.UID = analyzedBeam.ParsedBeam.BeamCNCPartNumberOrIdInteger();

                beamPart.ElementNumber = analyzedBeam.ParsedBeam.BeamCNCPartNumberOrId();

                beamPart.Layer = layer.LayerIndex;

                beamPart.AssemblyNumber = "";

                beamPart.Storey = "";

                beamPart.Group = "";

                // The storey type depends only on the host element, not on the beam.
                beamPart.StoreyType = BtlxFormat.DefineElementStoreyType(parsedHost.Frame.HostElement);

                beamPart.ModuleNumber = "";

                // The plate-or-log test is checked first, so a beam that would also pass the stud
                // test gets the plate rules. If no rule is configured at any level of the chain,
                // or the beam matches neither test, ModuleNumber stays the empty string set above.
                if ((analyzedBeam.ParsedBeam?.E).IsPlateByContains() ||
                    BeamAutoParameterFiller.IsLog(analyzedBeam.ParsedBeam?.E))
                {

                    if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules?.ModuleMarkNamingRule is { })
                        beamPart.ModuleNumber =
                            parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules
                                .GenerateModuleMarkName(analyzedBeam.ParsedBeam?.E);
                }
                else if ((analyzedBeam.ParsedBeam?.E).IsStudByContainsOrEmptyUsage())
                {

                    if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules?.ModuleMarkNamingRule is { })
                        beamPart.ModuleNumber =
                            parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules
                                .GenerateModuleMarkName(analyzedBeam.ParsedBeam?.E);
                }

                beamPart.Package = "";

                beamPart.Material = "";

                beamPart.TimberGrade = "";

                beamPart.QualityGrade = ""; //не знаю, что такое QualityGrade

                // The same integer as UID, cast to unsigned for this field.
                beamPart.SingleMemberNumber = (UInt32)analyzedBeam.ParsedBeam.BeamCNCPartNumberOrIdInteger();

                beamPart.Designation = analyzedBeam.ParsedBeam.BeamCNCPartNameOrId();
                // Размещение детали в системе координат [ReferencedFaceToOrigin]
                {
                    // The part gets exactly one transformation, holding its origin and two axis
                    // vectors in the host's coordinate system.
                    beamPart.Transformations = new ComponentTypeTransformations();

                    beamPart.Transformations.Transformation =
                        new List<ReferenceType> { new ReferenceType() };

                    // Produces an upper-case GUID wrapped in braces, like
                    // "{1B4E28BA-2FA1-11D2-883F-0016D3CCA427}"; a new one is made on every call,
                    // so repeated exports of the same beam give different values.
                    beamPart.Transformations.Transformation[0].GUID = "{" + Guid.NewGuid().ToString().ToUpper() + "}";

                    beamPart.Transformations.Transformation[0].Position = new CoordinateSystemType();
                    beamPart.Transformations.Transformation[0].Position.ReferencePoint =
                        new CoordinateType();


                    // The origin is that corner point, converted from Revit internal length units
                    // to rounded millimetres.
                    beamPart.Transformations.Transformation[0].Position.ReferencePoint.X =
                        MyUnit.ConvertFromApiWithRounding(
                            analyzedBeam.ParsedBeam.CornerPoints().BLPbyFrameBP.X,
                            DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length,
                            _docH.CurrentProjectDocument, true);

                    beamPart.Transformations.Transformation[0].Position.ReferencePoint.Y =
                        MyUnit.ConvertFromApiWithRounding(
                            analyzedBeam.ParsedBeam.CornerPoints().BLPbyFrameBP.Y,
                            DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length,
                            _docH.CurrentProjectDocument, true);

                    beamPart.Transformations.Transformation[0].Position.ReferencePoint.Z =
                        MyUnit.ConvertFromApiWithRounding(
                            analyzedBeam.ParsedBeam.CornerPoints().BLPbyFrameBP.Z,
                            DisplayUnitType.DUT_MILLIMETERS,
                            UnitType.UT_Length,
                            _docH.CurrentProjectDocument, true);

                    // The X axis is the beam's right-face normal and the Y axis its top-face
                    // normal, both rotated into the host's XYZ frame and normalized to unit
                    // length.
                    var xVector = parsedHost.RotationToXYZTransform
                        .OfVector(analyzedBeam.ParsedBeam.BP.Right.Normal)
                        .Normalize();

                    var yVector = parsedHost.RotationToXYZTransform
                        .OfVector(analyzedBeam.ParsedBeam.BP.Top.Normal)
                        .Normalize();

                    // When the host is a View, the placement computed above is discarded: the
                    // origin is reset to zero and the axes to the global X and Y basis.
                    if (parsedHost.Frame.HostElement is View)
                    {
                        beamPart.Transformations.Transformation[0].Position.ReferencePoint.X =
                            MyUnit.ConvertFromApiWithRounding(
                                0,
                                DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length,
                                _docH.CurrentProjectDocument, true);

                        beamPart.Transformations.Transformation[0].Position.ReferencePoint.Y =
                            MyUnit.ConvertFromApiWithRounding(
                                0,
                                DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length,
                                _docH.CurrentProjectDocument, true);

                        beamPart.Transformations.Transformation[0].Position.ReferencePoint.Z =
                            MyUnit.ConvertFromApiWithRounding(
                                0,
                                DisplayUnitType.DUT_MILLIMETERS,
                                UnitType.UT_Length,
                                _docH.CurrentProjectDocument, true);

                        xVector = XYZ.BasisX;
                        yVector = XYZ.BasisY;
                    }


                    // Axis components are written without unit conversion because they are
                    // unitless direction cosines.
                    beamPart.Transformations.Transformation[0].Position.XVector = new CoordinateType();
                    beamPart.Transformations.Transformation[0].Position.XVector.X = xVector.X;
                    beamPart.Transformations.Transformation[0].Position.XVector.Y = xVector.Y;
                    beamPart.Transformations.Transformation[0].Position.XVector.Z = xVector.Z;

                    beamPart.Transformations.Transformation[0].Position.YVector = new CoordinateType();
                    beamPart.Transformations.Transformation[0].Position.YVector.X = yVector.X;
                    beamPart.Transformations.Transformation[0].Position.YVector.Y = yVector.Y;
                    beamPart.Transformations.Transformation[0].Position.YVector.Z = yVector.Z;
                }

                // Annotation follows the same plate-or-log before stud precedence as ModuleNumber;
                // with no matching rule it is left unset.
                if ((analyzedBeam.ParsedBeam?.E).IsPlateByContains() ||
                    BeamAutoParameterFiller.IsLog(analyzedBeam.ParsedBeam?.E))
                {
                    if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.PlatesMarkingRules?.AnnotationNamingRule is
                        { })
                        beamPart.Annotation =
                            parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.PlatesMarkingRules.GenerateAnnotation(analyzedBeam
                                .ParsedBeam?.E);
                }
                else if ((analyzedBeam.ParsedBeam?.E).IsStudByContainsOrEmptyUsage())
                {
                    if (parsedHost.Frame.FrameAnalyzerConfig?.MarkingConfig?.StudsMarkingRules?.AnnotationNamingRule is
                        { })
                        beamPart.Annotation =
                            parsedHost.Frame.FrameAnalyzerConfig.MarkingConfig.StudsMarkingRules.GenerateAnnotation(analyzedBeam
                                .ParsedBeam?.E);
                }

                // Length, width and height are all taken from the beam's solids and converted to
                // rounded millimetres.
                beamPart.Length = MyUnit.ConvertFromApiWithRounding(
                    analyzedBeam.ParsedBeam.L_by_Solids,
                    DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length,
                    _docH.CurrentProjectDocument, true);

                beamPart.Width = MyUnit.ConvertFromApiWithRounding(
                    analyzedBeam.ParsedBeam.W_by_Solids,
                    DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length,
                    _docH.CurrentProjectDocument, true);

                beamPart.Height = MyUnit.ConvertFromApiWithRounding(
                    analyzedBeam.ParsedBeam.H_by_Solids,
                    DisplayUnitType.DUT_MILLIMETERS,
                    UnitType.UT_Length,
                    _docH.CurrentProjectDocument, true);

                // With XmlSerializer, a value type is written only when its matching Specified
                // flag is true, so this flag is what makes the quality appear in the output.
                beamPart.ProcessingQuality = ProcessingQualityType.automatic;

                beamPart.ProcessingQualitySpecified = true;


                #region Add Processings: Cuts of part

                // The grouping of along-side cuts runs before the sort below. LINQ OrderBy is
                // stable, so cuts that share DistanceFromStart1 keep the grouped order.
                beamPart.Processings = new ComponentTypeProcessings();

                // - Сортировка: если есть продольные блокгауз, перемешиваем их так, чтобы они шли за друг другом
                if (analyzedBeam.Cuts.Any(x => x.Type == CutType.AlongSideFace))
                    AlongSideCutParser.GroupAlongSideCuts(analyzedBeam);

                //the resulting list of base
                var operationsList = new List<ProcessingBaseType>();

                //A list to which you can add relief, marking, rip y etc.
                List<TextType> marking;
                List<Tuple<MarkingType, TextType>> positionMarkings;
                // Cut processing happens only when the beam has at least one cut. Markings are
                // still added further down even when it has none.
                if (!CollectionUtils.IsNullOrEmptyIList(analyzedBeam.Cuts))
                {
                    // порядок важен, опиллясь на расстояние.
                    analyzedBeam.Cuts = analyzedBeam.Cuts.OrderBy(x => x.DistanceFromStart1).ToList();

                    #region Поиск одиночных выступающих шипов и объединение их в BlockHouseHalfLapBTL

                    // The candidates are seat cuts that have exactly one cut face.
                    var noFaceOppositeSeatCutsWithOneFaceCutData =
                        analyzedBeam.Cuts.FindAll(x => x.Type == CutType.Seet && x.CutData.CutFaces != null && x.CutData.CutFaces.Count == 1)?.Cast<SeatCut>().ToList();

                    // At least two candidates are needed, since a merge needs two cuts at the same
                    // position.
                    if (noFaceOppositeSeatCutsWithOneFaceCutData?.Count > 1)
                    {
                        // Cuts are grouped by the distance of their centre from the start, using
                        // DoubleEqualityComparer for the doubles.
                        var groupedByCoordinate = noFaceOppositeSeatCutsWithOneFaceCutData
                            .GroupBy(x => x.DistanceFromStartByCenter, new DoubleEqualityComparer());

                        foreach (var group in groupedByCoordinate)
                        {
                            // The first cut's length is the reference that every cut in the group
                            // must match.
                            var sampleCutLength = group.ElementAt(0).CutLenght;

                            // A group is merged only if it has at least two cuts, all with the
                            // same length, Angle and RotationAngle of π/2, and Bevel of 0.
                            // Example: two seat cuts at centre distance 500, each 40 long and
                            // square, become one BlockHouseHalfLapBTL; if one had a Bevel of 0.1,
                            // the group would be left as it is.
                            if (group.Count() > 1 && group.All(x => x.CutLenght.IsDoublesEqual(sampleCutLength) &&
                                                                    (Math.PI / 2).IsDoublesEqual(x.Angle) &&
                                                                    0d.IsDoublesEqual(x.Bevel)
                                                                    &&
                                                                    (Math.PI / 2).IsDoublesEqual(x.RotationAngle)))
                            {
                                var blockHouse = new BlockHouseHalfLapBTL(group.ToList());

                                // The source cuts are removed by GUID so they are not exported
                                // twice. The merged cut is appended at the end of the list, after
                                // the distance-sorted cuts.
                                analyzedBeam.Cuts.RemoveAll(x =>
                                    blockHouse.ShapingLapCuts.Any(c => c.GUID == x.GUID));

                                analyzedBeam.Cuts.Add(blockHouse);
                            }
                        }
                    }

                    #endregion

                    // Each cut is checked against the export configuration first. A null result
                    // from CalculateCut means the cut gives no processing and is skipped.
                    foreach (ICut cI in analyzedBeam.Cuts)
                    {
                        if (IsValidCutByConfig(cI, parsedHost.Frame.FrameAnalyzerConfig))
                        {
                            ProcessingBaseType operation =
                                _btlxCutsManager.CalculateCut(analyzedBeam.ParsedBeam, cI);

                            if (operation is not null)
                            {
                                // The back-reference lets later code find the cut that produced
                                // this processing.
                                operation.ProcessedCut = cI;
                                operationsList.Add(operation);
                            }
                        }

                    }
                }

                // Label markings are appended after all cut processings.
                marking = _btlxCutsManager.CreateBeamLabelMarking(analyzedBeam.ParsedBeam, parsedHost.Frame.FrameAnalyzerConfig);

                if (!CollectionUtils.IsNullOrEmptyIList(marking))
                {
                    foreach (var operation in marking)
                    {
                        if (operation is not null)
                            operationsList.Add(operation);
                    }
                }

                // Position markings are sorted by the value GetLenghtMeas returns. Each tuple adds
                // its marking and then its text, skipping whichever of the two is null.
                positionMarkings = _btlxCutsManager.AddPositionMarkings(analyzedBeam, parsedHost.Frame.FrameAnalyzerConfig);

                if (!CollectionUtils.IsNullOrEmptyIList(positionMarkings))
                {
                    positionMarkings = positionMarkings.OrderBy(x => _btlxCutsManager.GetLenghtMeas(x)).ToList();

                    positionMarkings.ForEach(x =>
                    {
                        if (x.Item1 is not null)
                            operationsList.Add(x.Item1);

                        if (x.Item2 is not null)
                            operationsList.Add(x.Item2);
                    });
                }

                // Final order of processings: cuts in list order, then label texts, then position
                // markings.
                beamPart.Processings.Items = operationsList;
                #endregion

                return beamPart;
            }
            catch
            {
                //ignored
            }

            // Reached only when an exception was caught above.
            return null;
        }

        /// <summary>
        /// Rejects a cut only when it is an along-side-face cut and ProcessLongitudinalCuts is off.
        /// If reading the configuration throws, for example on a null configuration, the cut is
        /// kept.
        /// </summary>
        private bool IsValidCutByConfig(ICut cI, FrameAnalyzerConfiguration frameAnalyzerConfig)
        {
            try
            {
                if (!frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ProcessLongitudinalCuts &&
                    cI.Type == CutType.AlongSideFace)
                {
                    return false;
                }
            }
            catch
            {
                //ignored
            }

            return true;
        }
    }
}
