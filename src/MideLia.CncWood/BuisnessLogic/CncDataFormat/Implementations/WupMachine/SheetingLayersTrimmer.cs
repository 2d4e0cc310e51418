/*
 * Turns sheeting-layer trim curves into ordered CNC component operations for a frame, merging a
 * cut that consecutive layers share into one entry that lists all those layers. The public method
 * asks the profile-curves collector for per-layer curves grouped by trim category.
 * CombineLayersAndCurves then walks the layers in index order, and
 * CombineCurvesByTrimCateogryBetweenLayers absorbs matching curves of the following layers and
 * deletes them from those layers' collections, so later layers keep only cuts not already covered.
 * TrimInnerLoopCurves and TrimByCurves then build pocket, boring and contour operations for each
 * combined layer and append them to its Operations list. Nearly every step catches and ignores
 * exceptions, so a failure yields fewer operations rather than an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.Service.CncDataFormat;
using MideLia.CncWood.Service.Frame.Extensions;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.CncWood.Utils;
using MideLia.Geometry;
using MideLia.Geometry.Extensions;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.Extentions;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Revit.UnitUtilities;
using MideLia.Utilities;
using MideLia.ElementExtentions;
using MideLia.ElementUtils;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.BimCore.Utils;

namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// Класс, формирующий операции обрезки слоёв обшивки с объединением одинаковых резов между слоями
    /// </summary>
    public class SheetingLayersTrimmer
    {
        /// <summary>
        /// Документ ревита
        /// </summary>
        private DocumentContainer _docH;

        /// <summary>
        /// Supplies the per-layer trim curves grouped by trim category; the combining step later
        /// removes curves from the lists it returns.
        /// </summary>
        private SheatingLayersProfileCurvesCollector _sheatingLayersProfileCurvesCollector;

        /// <summary>
        /// Both dependencies are stored as given; the document held by docH is used for every unit
        /// conversion and point recalculation.
        /// </summary>
        public SheetingLayersTrimmer(DocumentContainer docH, SheatingLayersProfileCurvesCollector sheatingLayersProfileCurvesCollector)
        {
            _docH = docH;
            _sheatingLayersProfileCurvesCollector = sheatingLayersProfileCurvesCollector;
        }


        /// <summary>
        /// Appends trimming operations to the Operations list of each layer that has trim curves.
        /// For each layer, inner-area pockets, round-area borings and inside-border pockets come
        /// first, grouped and sorted by the smallest lx of each group. Bottom and top edges follow,
        /// then left and right edges, then inner-bound curves, each preceded by a start operation.
        /// Trimming uses each layer's own configuration, and frameAnalyzerConfig is passed only to
        /// the collector. An exception outside the inner try blocks silently stops processing of
        /// the current layer and all remaining ones.
        /// </summary>
        public void CombineTrimingOperationsBetweenLayers(FrameAnalyzerConfiguration frameAnalyzerConfig, IParsedHost frame, List<HostLayer> layers, LayerType layerType)
        {
            try
            {
                var layerTrimmingCurves = _sheatingLayersProfileCurvesCollector.CollectTrimCurvesForAllLAyers(frameAnalyzerConfig, frame, layers, layerType);

                if (!layerTrimmingCurves.IsNullOrEmptyIList())
                {
                    // Combining removes shared curves from later layers, so a shared cut is
                    // emitted once, on the first layer of its run.
                    var combinedInfos = CombineLayersAndCurves(frameAnalyzerConfig, layerTrimmingCurves);

                    if (!combinedInfos.IsNullOrEmptyIList())
                    {
                        foreach (var combinedL in combinedInfos)
                        {
                            // Six trimming kinds are looked up per layer. Top and bottom edges
                            // share the Bottom item, and left and right edges share the Left item.
                            // The InsideBorders item serves both the inner side loops and those
                            // round loops that are not single holes.
                            var leftSideTrimCOnfigItem = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Left);
                            var bottomSideTrimCOnfigItem = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Bottom);
                            var insideAreaCOnfigItem = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerAreas);
                            var insideBoundsCOnfigItem = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerBounds);
                            var roundLoopCOnfigItem = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.RoundAreas);
                            var sideAreaCOnfigItem = combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InsideBorders);

                            // Keyed by the smallest lx of a group of operations, ignoring PSF,
                            // PSG, PSGRef and PAFRef entries; groups with an equal key are
                            // concatenated in production order. Example: groups with smallest lx
                            // 400, 120 and 120 become one list under 120 holding both groups in
                            // order, followed by the 400 group.
                            Dictionary<double, List<ComponentOperation>> combinedOperations = new Dictionary<double, List<ComponentOperation>>();


           

                            // Each inner loop becomes its own pocket or hole group through
                            // TrimInnerLoopCurves, using the InnerAreas item.
                            if (!combinedL.InnerLoopsCurves.IsNullOrEmptyIList() && insideAreaCOnfigItem.Perform)
                            {
                                foreach (var loop in combinedL.InnerLoopsCurves)
                                {
                                    var inPocketOpertaions = TrimInnerLoopCurves(combinedL.LayerConfiguration, frame, frame.BP, combinedL, loop, insideAreaCOnfigItem, combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.OvelerlappingRoundHolesCommandType);

                                    if (!inPocketOpertaions.IsNullOrEmptyIList())
                                    {
                                        // Min throws when no operation survives the filter, and
                                        // the outer catch then ends processing.
                                        var minlx = inPocketOpertaions.Where(x => x.OperationType != ComponentOperationType.PSF && x.OperationType != ComponentOperationType.PSG
                                        && x.OperationType != ComponentOperationType.PSGRef && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                        if (combinedOperations.ContainsKey(minlx))
                                        {
                                            combinedOperations[minlx].AddRange(inPocketOpertaions);
                                        }
                                        else
                                        {
                                            combinedOperations.Add(minlx, inPocketOpertaions);
                                        }
                                    }
                                }
                            }


                            // A round loop is bored as a single MP hole only when every curve is
                            // an arc and all arcs share one center. Arcs with differing centers
                            // are pocketed with the InsideBorders item. A loop containing any
                            // non-arc curve produces nothing.
                            if (!combinedL.RoundLoopsCurves.IsNullOrEmptyIList() && roundLoopCOnfigItem.Perform)
                            {

                                // All single-hole borings of the layer are collected into one
                                // group, so they are keyed and emitted together.
                                List<ComponentOperation> allBoringOperations = new List<ComponentOperation>();

                                foreach (var loop in combinedL.RoundLoopsCurves)
                                {
                                    if (!loop.IsNullOrEmptyIList())
                                    {
                                        if (loop.All(x => x.TrimCurve is Arc))
                                        {
                                            var firstArc = loop[0].TrimCurve as Arc;

                                            if (loop.All(arc => (arc.TrimCurve as Arc).Center.ArePointsEqual(firstArc.Center)))
                                            {

                                                // Each hole is preceded by a start operation
                                                // carrying the RoundAreas command code.
                                                allBoringOperations.Add(ComponentOperation.CreateStartOperationRef(roundLoopCOnfigItem.CommandCode));

                                                ComponentOperation roundXYZTZ = new ComponentOperation();

                                                roundXYZTZ.OperationType = ComponentOperationType.MP;
                                                // The radius and the center, re-expressed against
                                                // the frame's Left, Bottom and Back bounding planes,
                                                // are converted to rounded millimetres.
                                                roundXYZTZ.R = MyUnit.ConvertFromApiWithRounding(firstArc.Radius, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.Doc);

                                                var ptt = ModelParsingUtils.RecalculatePointByPlanes(_docH.Doc, firstArc.Center, frame.BP.Left, frame.BP.Bottom, frame.BP.Back, false);
                                                roundXYZTZ.lx = MyUnit.ConvertFromApiWithRounding(ptt.X, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.Doc);
                                                roundXYZTZ.ly = MyUnit.ConvertFromApiWithRounding(ptt.Y, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.Doc);
                                                roundXYZTZ.lz = MyUnit.ConvertFromApiWithRounding(ptt.Z, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.Doc);


                                                // The depth sign is negated for back layers, and
                                                // only the first arc's depth is used for the whole
                                                // loop.
                                                int depthFlip = combinedL.LayerType == LayerType.back ? -1 : 1;
                                                roundXYZTZ.tz = MyUnit.ConvertFromApiWithRounding(depthFlip * loop[0].Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.Doc);
                                                allBoringOperations.Add(roundXYZTZ);
                                            }
                                            else
                                            {
                                                var inPocketOpertaions = TrimInnerLoopCurves(combinedL.LayerConfiguration, frame, frame.BP, combinedL, loop, sideAreaCOnfigItem, combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.OvelerlappingRoundHolesCommandType);

                                                if (!inPocketOpertaions.IsNullOrEmptyIList())
                                                {
                                                    var minlx = inPocketOpertaions.Where(x => x.OperationType != ComponentOperationType.PSF && x.OperationType != ComponentOperationType.PSG
                                                    && x.OperationType != ComponentOperationType.PSGRef && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                                    if (combinedOperations.ContainsKey(minlx))
                                                    {
                                                        combinedOperations[minlx].AddRange(inPocketOpertaions);
                                                    }
                                                    else
                                                    {
                                                        combinedOperations.Add(minlx, inPocketOpertaions);
                                                    }
                                                }
                                            }


                                        }
                                    }
                                }

                                // The boring group is keyed by its smallest lx, so it is sorted
                                // together with the pocket groups.
                                if (!allBoringOperations.IsNullOrEmptyIList())
                                {
                                    var minlx = allBoringOperations.Where(x => x.OperationType != ComponentOperationType.PSF && x.OperationType != ComponentOperationType.PSG
                                      && x.OperationType != ComponentOperationType.PSGRef && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                    if (combinedOperations.ContainsKey(minlx))
                                    {
                                        combinedOperations[minlx].AddRange(allBoringOperations);
                                    }
                                    else
                                    {
                                        combinedOperations.Add(minlx, allBoringOperations);
                                    }
                                }
                            }

                            // Each inside-border loop is pocketed with the InsideBorders item and
                            // grouped the same way as the inner loops.
                            if (!combinedL.InnerSideLoopsCurves.IsNullOrEmptyIList() && sideAreaCOnfigItem.Perform)
                            {
                                foreach (var loop in combinedL.InnerSideLoopsCurves)
                                {
                                    var inSideOpertaions = TrimInnerLoopCurves(combinedL.LayerConfiguration, frame, frame.BP, combinedL, loop, sideAreaCOnfigItem, combinedL.LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.OvelerlappingRoundHolesCommandType);

                                    if (!inSideOpertaions.IsNullOrEmptyIList())
                                    {
                                        var minlx = inSideOpertaions.Where(x => x.OperationType != ComponentOperationType.PSF && x.OperationType != ComponentOperationType.PSG
                                        && x.OperationType != ComponentOperationType.PSGRef && x.OperationType != ComponentOperationType.PAFRef).Min(lx => lx.lx);

                                        if (combinedOperations.ContainsKey(minlx))
                                        {
                                            combinedOperations[minlx].AddRange(inSideOpertaions);
                                        }
                                        else
                                        {
                                            combinedOperations.Add(minlx, inSideOpertaions);
                                        }
                                    }
                                }
                            }

                            if (combinedOperations != null && combinedOperations.Count > 0)
                            {
                                // Ordering by key makes the groups append in ascending order of
                                // their smallest lx, after any operations the layer already holds.
                                combinedOperations = combinedOperations.OrderBy(x => x.Key).ToDictionary(k => k.Key, v => v.Value);

                                foreach (var operations in combinedOperations)
                                {
                                    combinedL.Layer.Operations.AddRange(operations.Value);
                                }
                            }




                            // Each edge family has its own try block, so a failure on bottom or
                            // top does not prevent the left, right or inner-bound trims.
                            try
                            {
                                if (!combinedL.BottomSideCurves.IsNullOrEmptyIList() && bottomSideTrimCOnfigItem.Perform)
                                {
                                    // Only the first combined curve set of the category is
                                    // trimmed; TrimByCurves turns it into a point and arc path.
                                    var operat = TrimByCurves(combinedL.LayerConfiguration, frame.BP, combinedL, combinedL.BottomSideCurves[0], bottomSideTrimCOnfigItem.ControlCode,
                                        bottomSideTrimCOnfigItem.CommandCode, bottomSideTrimCOnfigItem.TiltAngle);

                                    if (!operat.IsNullOrEmptyIList())
                                    {
                                        // The start operation with the command code is added only
                                        // when the trim produced operations.
                                        combinedL.Layer.Operations.Add(ComponentOperation.CreateStartOperationRef(bottomSideTrimCOnfigItem.CommandCode));
                                        combinedL.Layer.Operations.AddRange(operat);
                                    }
                                }


                                // The top edge is switched by the Bottom item and uses its control
                                // code, command code and tilt.
                                if (!combinedL.TopSideCurves.IsNullOrEmptyIList() && bottomSideTrimCOnfigItem.Perform)
                                {
                                    var operat = TrimByCurves(combinedL.LayerConfiguration, frame.BP, combinedL, combinedL.TopSideCurves[0], bottomSideTrimCOnfigItem.ControlCode,
                                        bottomSideTrimCOnfigItem.CommandCode, bottomSideTrimCOnfigItem.TiltAngle);

                                    if (!operat.IsNullOrEmptyIList())
                                    {
                                        combinedL.Layer.Operations.Add(ComponentOperation.CreateStartOperationRef(bottomSideTrimCOnfigItem.CommandCode));
                                        combinedL.Layer.Operations.AddRange(operat);
                                    }
                                }

                            }
                            catch
                            {
                                // ignored
                            }

                            try
                            {
                                if (!combinedL.LeftSidesCurves.IsNullOrEmptyIList() && leftSideTrimCOnfigItem.Perform)
                                {
                                    var operat = TrimByCurves(combinedL.LayerConfiguration, frame.BP, combinedL, combinedL.LeftSidesCurves[0], leftSideTrimCOnfigItem.ControlCode,
                                        leftSideTrimCOnfigItem.CommandCode, leftSideTrimCOnfigItem.TiltAngle);

                                    if (!operat.IsNullOrEmptyIList())
                                    {
                                        combinedL.Layer.Operations.Add(ComponentOperation.CreateStartOperationRef(leftSideTrimCOnfigItem.CommandCode));

                                        // Left-edge operations are sorted by ly, ascending unless
                                        // ControlCode lies within 200..300, in which case
                                        // descending. Example: 150 gives ascending, 200 and 250
                                        // give descending, and 350 gives ascending.
                                        if (leftSideTrimCOnfigItem.ControlCode < 200 || leftSideTrimCOnfigItem.ControlCode > 300)
                                        {
                                            combinedL.Layer.Operations.AddRange(operat.OrderBy(x => x.ly).ToList());
                                        }
                                        else
                                        {
                                            combinedL.Layer.Operations.AddRange(operat.OrderByDescending(x => x.ly).ToList());
                                        }

                                    }
                                }

                                if (!combinedL.RightSidesCurves.IsNullOrEmptyIList() && leftSideTrimCOnfigItem.Perform)
                                {
                                    var operat = TrimByCurves(combinedL.LayerConfiguration, frame.BP, combinedL, combinedL.RightSidesCurves[0], leftSideTrimCOnfigItem.ControlCode,
                                        leftSideTrimCOnfigItem.CommandCode, leftSideTrimCOnfigItem.TiltAngle);

                                    if (!operat.IsNullOrEmptyIList())
                                    {
                                        combinedL.Layer.Operations.Add(ComponentOperation.CreateStartOperationRef(leftSideTrimCOnfigItem.CommandCode));

                                        // The right edge uses a different rule: ascending when
                                        // ControlCode is above 200, otherwise descending. Example:
                                        // 250 ascends here while the left edge descends, 150
                                        // descends here while the left edge ascends, and 350
                                        // ascends on both.
                                        if (leftSideTrimCOnfigItem.ControlCode > 200)
                                        {
                                            combinedL.Layer.Operations.AddRange(operat.OrderBy(x => x.ly).ToList());
                                        }
                                        else
                                        {
                                            combinedL.Layer.Operations.AddRange(operat.OrderByDescending(x => x.ly).ToList());
                                        }

                                    }
                                }
                            }
                            catch
                            {
                                // ignored
                            }

                            try
                            {
                                // Each curve of the first inner-bounds set is cut as a separate
                                // one-curve path with its own start operation.
                                if (!combinedL.InternalCurves.IsNullOrEmptyIList() && insideBoundsCOnfigItem.Perform)
                                {
                                    foreach (var curve in combinedL.InternalCurves[0])
                                    {
                                        var operat = TrimByCurves(combinedL.LayerConfiguration, frame.BP, combinedL, new List<CurveAndLayers>() { curve }, insideBoundsCOnfigItem.ControlCode,
                                        insideBoundsCOnfigItem.CommandCode, insideBoundsCOnfigItem.TiltAngle);

                                        if (!operat.IsNullOrEmptyIList())
                                        {
                                            combinedL.Layer.Operations.Add(ComponentOperation.CreateStartOperationRef(insideBoundsCOnfigItem.CommandCode));
                                            combinedL.Layer.Operations.AddRange(operat);
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                // ignored
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Builds one combined record per non-empty layer, in layer order. For each enabled trim
        /// kind whose curves exist, it merges matching curves of later layers into this layer.
        /// Merged curves are removed from the later layers, so a layer whose curves were all taken
        /// by earlier layers gets nothing in that category. An exception ends the loop and returns
        /// the records built so far.
        /// </summary>
        private List<SheetLayersCombinedTrimmingInfo> CombineLayersAndCurves(FrameAnalyzerConfiguration frameAnalyzerConfig, List<SheetLayerTrimmingCurve> layersTrimCurves)
        {
            List<SheetLayersCombinedTrimmingInfo> layersWithCombinedCurves = new List<SheetLayersCombinedTrimmingInfo>();

            try
            {
                for (int i = 0; i < layersTrimCurves.Count; i++)
                {
                    if (!layersTrimCurves[i].IsEmpty)
                    {
                        var leftSideTrimCOnfigItem = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Left);
                        var bottomSideTrimCOnfigItem = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.Bottom);
                        var insideAreaCOnfigItem = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerAreas);
                        var insideBoundsCOnfigItem = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InnerBounds);
                        var roundLoopCOnfigItem = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.RoundAreas);
                        var insideSideAreaCOnfigItem = layersTrimCurves[i].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType == SheetingTrimmingType.InsideBorders);

                        SheetLayersCombinedTrimmingInfo combinedInfo = new SheetLayersCombinedTrimmingInfo();
                        combinedInfo.LayerType = layersTrimCurves[i].LayerType;
                        combinedInfo.LayerPlane = layersTrimCurves[i].LayerPlane;
                        combinedInfo.Layer = layersTrimCurves[i].Layer;
                        combinedInfo.PanelingLayer = layersTrimCurves[i].PanelingLayer;
                        combinedInfo.LayerConfiguration = layersTrimCurves[i].LayerConfiguration;

                        if (leftSideTrimCOnfigItem.Perform)
                        {
                            // Edge categories are tested on their first curve set only; the
                            // inside-border, inner-area and round categories below are tested for
                            // any non-empty loop.
                            if (!layersTrimCurves[i].ContourCurves[TrimCategoryEnum.LEFT_SIDE][0].IsNullOrEmptyIList())
                            {
                                combinedInfo.LeftSidesCurves = CombineCurvesByTrimCateogryBetweenLayers(leftSideTrimCOnfigItem, TrimCategoryEnum.LEFT_SIDE, layersTrimCurves, i);
                            }
                        }

                        // Right-edge combining is also switched by the Left item, which is passed
                        // as the reference configuration.
                        if (leftSideTrimCOnfigItem.Perform)
                        {
                            if (!layersTrimCurves[i].ContourCurves[TrimCategoryEnum.RIGHT_SIDE][0].IsNullOrEmptyIList())
                            {
                                combinedInfo.RightSidesCurves = CombineCurvesByTrimCateogryBetweenLayers(leftSideTrimCOnfigItem, TrimCategoryEnum.RIGHT_SIDE, layersTrimCurves, i);
                            }
                        }

                        if (bottomSideTrimCOnfigItem.Perform)
                        {
                            if (!layersTrimCurves[i].ContourCurves[TrimCategoryEnum.BOTTOM_SIDE][0].IsNullOrEmptyIList())
                            {
                                combinedInfo.BottomSideCurves = CombineCurvesByTrimCateogryBetweenLayers(bottomSideTrimCOnfigItem, TrimCategoryEnum.BOTTOM_SIDE, layersTrimCurves, i);
                            }
                        }

                        // The top edge is combined under the Bottom item.
                        if (bottomSideTrimCOnfigItem.Perform)
                        {
                            if (!layersTrimCurves[i].ContourCurves[TrimCategoryEnum.TOP_SIDE][0].IsNullOrEmptyIList())
                            {
                                combinedInfo.TopSideCurves = CombineCurvesByTrimCateogryBetweenLayers(bottomSideTrimCOnfigItem, TrimCategoryEnum.TOP_SIDE, layersTrimCurves, i);
                            }
                        }

                        if (insideSideAreaCOnfigItem.Perform)
                        {
                            if (layersTrimCurves[i].ContourCurves[TrimCategoryEnum.INSIDE_AREAS_SIDES].Any(loop => !loop.IsNullOrEmptyIList()))
                            {
                                combinedInfo.InnerSideLoopsCurves = CombineCurvesByTrimCateogryBetweenLayers(insideSideAreaCOnfigItem, TrimCategoryEnum.INSIDE_AREAS_SIDES, layersTrimCurves, i);
                            }
                        }

                        if (insideAreaCOnfigItem.Perform)
                        {
                            if (layersTrimCurves[i].ContourCurves[TrimCategoryEnum.INSIDE_AREAS].Any(loop => !loop.IsNullOrEmptyIList()))
                            {
                                combinedInfo.InnerLoopsCurves = CombineCurvesByTrimCateogryBetweenLayers(insideAreaCOnfigItem, TrimCategoryEnum.INSIDE_AREAS, layersTrimCurves, i);
                            }
                        }

                        if (roundLoopCOnfigItem.Perform)
                        {
                            if (layersTrimCurves[i].ContourCurves[TrimCategoryEnum.ROUND_AREAS].Any(loop => !loop.IsNullOrEmptyIList()))
                            {
                                combinedInfo.RoundLoopsCurves = CombineCurvesByTrimCateogryBetweenLayers(roundLoopCOnfigItem, TrimCategoryEnum.ROUND_AREAS, layersTrimCurves, i);
                            }
                        }

                        if (insideBoundsCOnfigItem.Perform)
                        {
                            if (!layersTrimCurves[i].ContourCurves[TrimCategoryEnum.TRIM_BOUNDS][0].IsNullOrEmptyIList())
                            {
                                combinedInfo.InternalCurves = CombineCurvesByTrimCateogryBetweenLayers(insideBoundsCOnfigItem, TrimCategoryEnum.TRIM_BOUNDS, layersTrimCurves, i);
                            }
                        }



                        // The record is added even when no category produced curves.
                        layersWithCombinedCurves.Add(combinedInfo);
                    }
                }
            }
            catch
            {

            }

            return layersWithCombinedCurves;
        }

        /// <summary>
        /// Returns a list for each non-empty curve set of the start layer in the category, holding
        /// one CurveAndLayers per curve. When combining is enabled, each curve is projected onto
        /// the start layer's plane and compared with the projected curves of following layers. A
        /// match adds that layer and its paneling layer to the entry and the matching curve to
        /// CombinedCurves. The chain stops at the first following layer that adds no match.
        /// Example: a cut present in layers 0, 1 and 3 but not 2 merges 0 and 1, and layer 3 keeps
        /// its own copy.
        /// </summary>
        private List<List<CurveAndLayers>> CombineCurvesByTrimCateogryBetweenLayers(SheetingTrimmingConfigItem sheetingTrimmingConfigItem, TrimCategoryEnum trimCurvesCat, List<SheetLayerTrimmingCurve> layersTrimCurves, int startFromLayerIndex)
        {
            List<List<CurveAndLayers>> currentCombinedCurves = new List<List<CurveAndLayers>>();

            try
            {
                var plane = layersTrimCurves[startFromLayerIndex].LayerPlane;

                foreach (var curves in layersTrimCurves[startFromLayerIndex].ContourCurves[trimCurvesCat])
                {
                    if (!curves.IsNullOrEmptyIList())
                    {
                        List<CurveAndLayers> loopsAndLayers = new List<CurveAndLayers>();

                        foreach (var curve in curves)
                        {
                            CurveAndLayers curveAndLayers = new CurveAndLayers();
                            // The start layer is always the first entry in Layers and
                            // PanelingLayers.
                            curveAndLayers.Layers.Add(layersTrimCurves[startFromLayerIndex].Layer);
                            curveAndLayers.PanelingLayers.Add(layersTrimCurves[startFromLayerIndex].PanelingLayer);
                            curveAndLayers.TrimCurve = curve;

                            // Projecting both sides onto the start plane lets curves of different
                            // layers compare equal when their footprints in that plane coincide.
                            Curve projectedCurveInitial = plane.Project(curve.Clone());

                            if (sheetingTrimmingConfigItem.CombineTrimmingBetweenLayers)
                            {

                                for (int j = startFromLayerIndex + 1; j < layersTrimCurves.Count; j++)
                                {
                                    // This count is taken before layer j is scanned; if it is
                                    // unchanged afterwards, layer j shared nothing and the chain
                                    // ends.
                                    var combinedBefore = curveAndLayers.CombinedCurves.Count;
                                    foreach (var nextLayerCurves in layersTrimCurves[j].ContourCurves[trimCurvesCat])
                                    {
                                        if (!nextLayerCurves.IsNullOrEmptyIList())
                                        {
                                            var nextSheetingCOnfigNItem = layersTrimCurves[j].LayerConfiguration.AdvancedConfig.SheetingTrimmingSettings.CombineCurvesForSide(trimCurvesCat);


                                            // A following layer that does not combine, or whose
                                            // settings for this category differ, stops the scan of
                                            // its curve sets here. If none of its earlier sets
                                            // matched, the chain then also ends.
                                            if (!nextSheetingCOnfigNItem.CombineTrimmingBetweenLayers || !sheetingTrimmingConfigItem.AreConfigItemEqual(nextSheetingCOnfigNItem))
                                            {
                                                break;

                                            }
                                            else
                                            {
                                                foreach (var nextLayerCurve in nextLayerCurves)
                                                {
                                                    Curve projectedCurve = plane.Project(nextLayerCurve.Clone());


                                                    if (projectedCurveInitial.AreEqual(projectedCurve))
                                                    {
                                                        curveAndLayers.Layers.Add(layersTrimCurves[j].Layer);
                                                        curveAndLayers.PanelingLayers.Add(layersTrimCurves[j].PanelingLayer);
                                                        curveAndLayers.CombinedCurves.Add(nextLayerCurve);
                                                    }
                                                }

                                                if (!curveAndLayers.CombinedCurves.IsNullOrEmptyIList())
                                                {
                                                    // Matched curves are deleted from every set of layer
                                                    // j in this category, comparing the unprojected
                                                    // curves against everything combined so far, so
                                                    // layer j does not cut them again when its own turn
                                                    // comes.
                                                    layersTrimCurves[j].ContourCurves[trimCurvesCat].ForEach(set =>

                                                    {
                                                        set.RemoveAll(x => curveAndLayers.CombinedCurves.Any(c => c.AreEqual(x)));
                                                    });
                                                }
                                            }
                                        }
                                    }

                                    if (curveAndLayers.CombinedCurves.Count == combinedBefore)
                                    {
                                        break;
                                    }
                                }
                            }






                            // An entry is kept even without matches; its CombinedCurves then stays
                            // empty and only the start layer is listed.
                            loopsAndLayers.Add(curveAndLayers);
                        }

                        if (!loopsAndLayers.IsNullOrEmptyIList())
                        {
                            currentCombinedCurves.Add(loopsAndLayers);
                        }
                    }
                }
            }
            catch
            {
            }

            return currentCombinedCurves;
        }

        /// <summary>
        /// Builds the operations for one loop. When every curve is an arc and the overlapping-holes
        /// command is PK, each arc becomes its own start operation plus an MP hole at its center.
        /// Otherwise the loop is cut as a contour behind a start operation, followed by a
        /// protected-area operation and the same contour generated a second time with identical
        /// arguments.
        /// </summary>
        private List<ComponentOperation> TrimInnerLoopCurves(FrameAnalyzerConfiguration frameAnalyzerConfig, IParsedHost frame, BoundingPlanes bp, SheetLayersCombinedTrimmingInfo combinedL,
            List<CurveAndLayers> curves, SheetingTrimmingConfigItem trimmingConfig, RoundOvelappingHolesOperationType overlappingRoundHolesCommand)
        {
            List<ComponentOperation> operations = new List<ComponentOperation>();

            if (curves.All(c => c.TrimCurve is Arc) && overlappingRoundHolesCommand == RoundOvelappingHolesOperationType.PK)
            {
                List<ComponentOperation> holesCentors = new List<ComponentOperation>();

                // An exception while building holes keeps the holes created before it.
                try
                {
                    foreach (var curve in curves)
                    {

                        var arc = curve.TrimCurve as Arc;

                        ComponentOperation roundXYZTZ = new ComponentOperation();

                        roundXYZTZ.OperationType = ComponentOperationType.MP;
                        roundXYZTZ.R = MyUnit.ConvertFromApiWithRounding(arc.Radius, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.Doc);

                        var pt = ModelParsingUtils.RecalculatePointByPlanes(_docH.Doc, arc.Center, bp.Left, bp.Bottom, bp.Back, false);
                        roundXYZTZ.lx = MyUnit.ConvertFromApiWithRounding(pt.X, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.Doc);
                        roundXYZTZ.ly = MyUnit.ConvertFromApiWithRounding(pt.Y, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.Doc);
                        roundXYZTZ.lz = MyUnit.ConvertFromApiWithRounding(pt.Z, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.Doc);


                        // As with single-hole borings, the depth sign is negated for back layers.
                        int depthFlip = combinedL.LayerType == LayerType.back ? -1 : 1;
                        roundXYZTZ.tz = MyUnit.ConvertFromApiWithRounding(depthFlip * curve.Depth, DisplayUnitType.DUT_MILLIMETERS, UnitType.UT_Length, _docH.Doc);

                        holesCentors.Add(roundXYZTZ);

                    }
                }
                catch
                {

                }



                if (!holesCentors.IsNullOrEmptyIList())
                {
                    foreach (var holeCenter in holesCentors)
                    {
                        operations.Add(ComponentOperation.CreateStartOperationRef(trimmingConfig.CommandCode));
                        operations.Add(holeCenter);
                    }
                }
            }
            else
            {
                // The contour uses the control code, command code and tilt of the passed
                // configuration item.
                var pocketOperations = TrimByCurves(frameAnalyzerConfig, bp, combinedL, curves, trimmingConfig.ControlCode,
                    trimmingConfig.CommandCode, trimmingConfig.TiltAngle);

                if (!pocketOperations.IsNullOrEmptyIList())
                {
                    operations.Add(ComponentOperation.CreateStartOperationRef(trimmingConfig.CommandCode));
                    operations.AddRange(pocketOperations);
                    // The protected-area operation sits between the two copies of the contour.
                    operations.Add(ComponentOperation.CreateProtectedAreaOperation());
                    var boreOperations = TrimByCurves(frameAnalyzerConfig, bp, combinedL, curves, trimmingConfig.ControlCode,
                        trimmingConfig.CommandCode, trimmingConfig.TiltAngle);

                    operations.AddRange(boreOperations);
                }
            }


            return operations;
        }


        /// <summary>
        /// Create curve operations for frame layer by curves and layer plane
        /// </summary>
        private List<ComponentOperation> TrimByCurves(FrameAnalyzerConfiguration frameAnalyzerConfig, BoundingPlanes bp, SheetLayersCombinedTrimmingInfo combinedL, List<CurveAndLayers> curves,
            int controlCode, TrimmingOperationType commandCode, double tiltAngle)
        {
            // Emits the curves in order as PP point operations and arc operations, writing each
            // point at most once. On an exception it returns whatever was built before it.
            List<ComponentOperation> operations = new List<ComponentOperation>();

            try
            {
                // Sign table, with depth multiplier first and trim side second: unflipped front
                // gives -1 and 1, unflipped back -1 and -1, flipped front 1 and -1, flipped back
                // -1 and 1.
                int depthMultiplier = frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped && combinedL.LayerType != LayerType.back ? 1 : -1;
                int layerSideToTrim = combinedL.LayerType == LayerType.back ? -1 : 1;

                if (frameAnalyzerConfig.ExportConfig.FrameElementsConfig.ExportFlipped)
                {
                    layerSideToTrim *= -1;
                }

                // Closure is checked on the curves in their given order; a closed loop gets a
                // final move back to its first point.
                bool isClosedLoop = CurveUtils.CheckIfLoopIsClosed(curves.Select(c => c.TrimCurve).ToList());

                List<XYZ> insertedPoints = new List<XYZ>();

                // The tilt angle is converted using the decimal-degrees unit and passed to every
                // point and arc operation.
                var tiltAngleApi = MyUnit.ConvertFromApiWithRounding(tiltAngle, DisplayUnitType.DUT_DECIMAL_DEGREES, UnitType.UT_Angle, _docH.Doc);

                foreach (var curve in curves)
                {
                    // Tolerant point comparison skips a start point equal to one already emitted,
                    // so shared corners of chained curves are written once. Example: lines A→B,
                    // B→C, C→D and D→A emit A, B, C and D, and the closing step adds A again.
                    if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(CurveUtils.GetEndPoint(curve.TrimCurve, 0))))
                    {
                        operations.Add(ComponentOperation.CalculatePPOperationForPoint(_docH.Doc, bp, CurveUtils.GetEndPoint(curve.TrimCurve, 0), combinedL.LayerPlane,
                          depthMultiplier * curve.Depth, layerSideToTrim * curve.Depth, controlCode, tiltAngleApi));

                        insertedPoints.Add(CurveUtils.GetEndPoint(curve.TrimCurve, 0));
                    }



                    if (curve.TrimCurve is Arc)
                    {
                        // An arc is written as one operation through the first point from
                        // GetCurvePoints that differs from the last emitted point. Its end point
                        // is not recorded, so the next curve's start point is emitted as a PP
                        // operation.
                        var middleCurvePoint = curve.TrimCurve.GetCurvePoints().Find(x => !x.IsTwoPointsEqualByDoubleComparison(insertedPoints.Last()));

                        operations.Add(ComponentOperation.CreateArcOperation(_docH.Doc, bp, curve.TrimCurve, middleCurvePoint,
                            combinedL.LayerPlane, depthMultiplier * curve.Depth, layerSideToTrim * curve.Depth, controlCode, tiltAngleApi, WUPArcType.Invalid));

                        insertedPoints.Add(middleCurvePoint);
                    }
                    else
                    {
                        if (!insertedPoints.Any(x => x.IsTwoPointsEqualByDoubleComparison(CurveUtils.GetEndPoint(curve.TrimCurve, 1))))
                        {
                            operations.Add(ComponentOperation.CalculatePPOperationForPoint(_docH.Doc, bp, CurveUtils.GetEndPoint(curve.TrimCurve, 1), combinedL.LayerPlane,
                            depthMultiplier * curve.Depth, layerSideToTrim * curve.Depth, controlCode, tiltAngleApi));

                            insertedPoints.Add(CurveUtils.GetEndPoint(curve.TrimCurve, 1));
                        }
                    }
                }

                // The closing move reuses the first curve's depth for both depth values.
                if (isClosedLoop)
                {
                    operations.Add(ComponentOperation.CalculatePPOperationForPoint(_docH.Doc, bp, insertedPoints[0], combinedL.LayerPlane,
                        depthMultiplier * curves[0].Depth, layerSideToTrim * curves[0].Depth, controlCode, tiltAngleApi));
                }
            }
            catch
            {
                //фигачим, что множество не сгруппировалось, прерываем создание, для какого то слоя изделия

            }

            return operations;
        }
    }
}
