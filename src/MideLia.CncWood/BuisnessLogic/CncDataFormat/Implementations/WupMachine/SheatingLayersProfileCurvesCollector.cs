/*
 * Builds trimming curves for each paneling layer of a framed host, grouped by side and by loop
 * kind, and caches them per layer type and host element. The collector reads each layer's main
 * contour and joins connected parallel curves. It orders and orients the four sides along the
 * frame's left-to-right and bottom-to-top vectors, makes inner loops run clockwise from their
 * lowest-left point, and keeps all-arc loops apart from other inner loops. When a layer has no
 * main contour, only a bottom and a top straight edge are built, from corners where the host's
 * planes cut the layer plane. Each category is built inside its own empty catch, so a failing
 * category stays empty while the others are still filled.
 */
using Autodesk.Revit.DB;
using MideLia.CncUtils;
using MideLia.ElementExtentions;
using MideLia.ElementUtils;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.Service.CncDataFormat;
using MideLia.CncWood.Service.Frame.LayeredFrame.Parsed;
using MideLia.Geometry;
using MideLia.Geometry.Extensions;
using MideLia.Revit.UnitUtilities;
using MideLia.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.CncWood.BuisnessLogic.CncDataFormat.Implementations.WupMachine
{
    /// <summary>
    /// Holds the trimming curves of one sheeting layer, keyed by trim category, together with the
    /// layer, its plane and the configuration resolved for it.
    /// </summary>
    public class SheetLayerTrimmingCurve
    {
        /// <summary>
        /// A new identifier is generated for every instance and cannot be reassigned from outside.
        /// </summary>
        public string GUID { get; private set; } = Guid.NewGuid().ToString();

        public LayerType LayerType { get; set; }
        public Plane LayerPlane { get; set; }
        public ParsedLayerPaneling PanelingLayer { get; set; }
        public HostLayer Layer { get; set; }

        /// <summary>
        /// Each category maps to a list of curve lists. The side categories and AdditionalHelper
        /// fill one shared inner list at index 0. InnerContours, InnerLoops and RoundInnerLoops get
        /// one inner list per loop.
        /// </summary>
        public Dictionary<
            TrimCategoryEnum,
            List<List<Curve>>> ContourCurves { get; set; } =
            new Dictionary<
                TrimCategoryEnum,
                List<List<Curve>>>();

        /// <summary>
        /// Pre-creates every category key, so callers can index ContourCurves[category] without a
        /// key check. Callers can also write to [0] of the side and helper categories, because each
        /// of those already holds one empty list.
        /// </summary>
        public SheetLayerTrimmingCurve()
        {
            this.ContourCurves.Add(
                TrimCategoryEnum.LeftSide,
                new List<List<Curve>>()
                {
                    new List<Curve>()
                });
            this.ContourCurves.Add(
                TrimCategoryEnum.RightSide,
                new List<List<Curve>>()
                {
                    new List<Curve>()
                });
            this.ContourCurves.Add(
                TrimCategoryEnum.BottomSide,
                new List<List<Curve>>()
                {
                    new List<Curve>()
                });
            this.ContourCurves.Add(
                TrimCategoryEnum.TopSide,
                new List<List<Curve>>()
                {
                    new List<Curve>()
                });
            // These three categories start with no inner list; the collector appends one list for
            // each loop it accepts.
            this.ContourCurves.Add(
                TrimCategoryEnum.InnerContours,
                new List<List<Curve>>());
            this.ContourCurves.Add(
                TrimCategoryEnum.InnerLoops,
                new List<List<Curve>>());
            this.ContourCurves.Add(
                TrimCategoryEnum.RoundInnerLoops,
                new List<List<Curve>>());
            this.ContourCurves.Add(
                TrimCategoryEnum.AdditionalHelper,
                new List<List<Curve>>()
                {
                    new List<Curve>()
                });
        }

        /// <summary>
        /// True when every category has no lists, or only empty ones. A freshly constructed
        /// instance is therefore empty, even though five of its categories already hold one (empty)
        /// list.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return this.ContourCurves.All(
                    x => x.Value.IsNullOrEmptyIList() || x.Value.All(curves => curves.IsNullOrEmptyIList()));
            }
        }
        public FrameAnalyzerConfiguration LayerConfiguration { get; set; }
    }
    /// <summary>
    /// Turns parsed layer contours into SheetLayerTrimmingCurve sets and remembers the result per
    /// layer type and host.
    /// </summary>
    public class SheatingLayersProfileCurvesCollector
    {

        /// <summary>
        /// Supplies the Revit document that the clockwise-orientation helpers need for inner
        /// contours and inner loops.
        /// </summary>
        private DocumentContainer _docH;

        /// <summary>
        /// Outer key is the layer type, inner key is the host element's UniqueId. Only non-empty
        /// results are stored, so a host that yields nothing is recomputed on every call.
        /// </summary>
        private Dictionary<LayerType, Dictionary<string, List<SheetLayerTrimmingCurve>>> _cachedCurvesByFrameHost =
            new Dictionary<LayerType, Dictionary<string, List<SheetLayerTrimmingCurve>>>();

        public SheatingLayersProfileCurvesCollector(DocumentContainer docH)
        {
            this._docH = docH;
        }

        /// <summary>
        /// Returns one SheetLayerTrimmingCurve per layer whose parsed layer is a
        /// ParsedLayerPaneling, in the order of the layers list. Layers of any other kind are
        /// skipped. The cache key holds only layerType and the host UniqueId, so a later call for
        /// the same pair returns the first result whatever layers or configuration are passed.
        /// </summary>
        public List<SheetLayerTrimmingCurve> CollectTrimCurvesForAllLAyers(
            FrameAnalyzerConfiguration frameAnalyzerConfig,
            IParsedHost frame,
            List<HostLayer> layers,
            LayerType layerType)
        {
            var layersTrim = new List<SheetLayerTrimmingCurve>();

            // Any exception that escapes the inner catches ends the loop. The layers finished so
            // far are still returned and, if there are any, cached below.
            try
            {
                if (this._cachedCurvesByFrameHost.ContainsKey(layerType) &&
                    this._cachedCurvesByFrameHost[layerType].ContainsKey(frame.Frame.HostElement.UniqueId))
                {
                    // Returns the cached list instance itself, so changes a caller makes to it are
                    // seen by later calls.
                    return this._cachedCurvesByFrameHost[layerType][frame.Frame.HostElement.UniqueId];
                }

                foreach (var layer in layers)
                {
                    if (layer.ParsedLayer is ParsedLayerPaneling layerPaneling)
                    {
                        // The per-layer configuration supplies the MainContour trimming item,
                        // whose ControlCode later decides which of bottom and top gets reversed.
                        var layerConfig = frameAnalyzerConfig.GetConfigForLayer(layerPaneling);
                            
                        // Find returns null when no MainContour item exists. Reading ControlCode
                        // then throws inside the bottom and top blocks, and their catches leave
                        // those two sides empty.
                        var sheetingTrimmingConfigItem = 
                            layerConfig.AdvancedConfig.SheetingTrimmingSettings.ConfigItems.Find(x => x.TrimmingType ==
                                                                                  SheetingTrimmingType.MainContour);

                        // The layer plane is taken from the first sub-layer; an empty Layers list
                        // throws into the outer catch.
                        var layerPlane = layerPaneling.Layers[0].PI;
                        var layerTrim = new SheetLayerTrimmingCurve()
                        {
                            PanelingLayer = layerPaneling,
                            Layer = layer,
                            LayerPlane = layerPlane,
                            LayerConfiguration = layerConfig
                        };
                         
                        // With a main contour, every category is filled from it; without one, the
                        // else branch builds only the bottom and top edges.
                        if (layerPaneling.LayerMainContour != null)
                        {
                            var contour = layerPaneling.LayerMainContour;
                            try
                            {
                                // The bottom side is joined, ordered left to right, then walked as
                                // a chain. A chain that loses curves is retried from the last
                                // curve, and if that also fails the joined curves are kept
                                // unwalked.
                                if (!contour.BottomSideWithoutInnerCotourLoops.IsNullOrEmptyIList())
                                {
                                    //создаем копию и соределяем контур
                                    var curvesCopyForGuideBottom =
                                        CurveArrayUtils.ConnectecConnectedParallelCurves(contour.BottomSideWithoutInnerCotourLoops);
                                    // The joined count is the reference: a walk that returns a
                                    // different count has dropped or added curves and is not
                                    // trusted.
                                    var c1Count = curvesCopyForGuideBottom.Count;


                                    // Sorting along LeftToRight makes curve 0 the left-most curve,
                                    // so the chain walk below starts from the left end.
                                    curvesCopyForGuideBottom = curvesCopyForGuideBottom.OrderCurvesByDirection(
                                        frame.FrameVectors.LeftToRight);
                                    curvesCopyForGuideBottom =
                                        curvesCopyForGuideBottom[0].FindContourLoopAndMakeCurvesDirectionalByStartPoints(
                                            curvesCopyForGuideBottom);

                                    // First fallback: re-join the original curves and start the
                                    // walk from the last curve of the unsorted join instead.
                                    if (c1Count != curvesCopyForGuideBottom.Count)
                                    {
                                        curvesCopyForGuideBottom = CurveArrayUtils.ConnectecConnectedParallelCurves(contour.BottomSideWithoutInnerCotourLoops);
                                        curvesCopyForGuideBottom = curvesCopyForGuideBottom.Last().FindContourLoopAndMakeCurvesDirectionalByStartPoints(curvesCopyForGuideBottom);
                                    }
                                    // Second fallback: keep the freshly joined curves with neither
                                    // ordering nor direction, so the side is never dropped just
                                    // because the walk fails.
                                    if (c1Count != curvesCopyForGuideBottom.Count)
                                    {
                                        curvesCopyForGuideBottom = CurveArrayUtils.ConnectecConnectedParallelCurves(contour.BottomSideWithoutInnerCotourLoops);
                                    }

                                    //переварачиваем
                                    if (sheetingTrimmingConfigItem.ControlCode <= 200)
                                    {
                                        // The bottom chain is reversed when ControlCode is at most
                                        // 200. For example, 150 reverses bottom only, 250 reverses
                                        // top only (see below), 200 reverses both and 300 reverses
                                        // neither.
                                        curvesCopyForGuideBottom = curvesCopyForGuideBottom.RevereseCurves();
                                    }
                                    // Appends into the single pre-created list at index 0, so all
                                    // bottom curves form one chain.
                                    layerTrim.ContourCurves[TrimCategoryEnum.BottomSide][0]
                                        .AddRange(curvesCopyForGuideBottom);
                                }

                            }
                            catch
                            {

                            }
                            try
                            {
                                // The top side goes through the same join, left-to-right ordering,
                                // chain walk and two fallbacks as the bottom side.
                                if (!contour.TopSideWithoutInnerCotourLoops.IsNullOrEmptyIList())
                                {
                                    //создаем копию и соределяем контур
                                    var curvesCopyForGuideTop =
                                        CurveArrayUtils.ConnectecConnectedParallelCurves(contour.TopSideWithoutInnerCotourLoops);
                                    var c1Count = curvesCopyForGuideTop.Count;


                                    curvesCopyForGuideTop = curvesCopyForGuideTop.OrderCurvesByDirection(
                                        frame.FrameVectors.LeftToRight);
                                    curvesCopyForGuideTop =
                                        curvesCopyForGuideTop[0].FindContourLoopAndMakeCurvesDirectionalByStartPoints(
                                            curvesCopyForGuideTop);

                                    if (c1Count != curvesCopyForGuideTop.Count)
                                    {
                                        curvesCopyForGuideTop = CurveArrayUtils.ConnectecConnectedParallelCurves(contour.TopSideWithoutInnerCotourLoops);
                                        curvesCopyForGuideTop = curvesCopyForGuideTop.Last().FindContourLoopAndMakeCurvesDirectionalByStartPoints(curvesCopyForGuideTop);
                                    }

                                    if (c1Count != curvesCopyForGuideTop.Count)
                                    {
                                        curvesCopyForGuideTop = CurveArrayUtils.ConnectecConnectedParallelCurves(contour.TopSideWithoutInnerCotourLoops);
                                    }

                                    //переварачиваем
                                    if (sheetingTrimmingConfigItem.ControlCode >= 200 && sheetingTrimmingConfigItem.ControlCode < 300)
                                    {
                                        // The top chain is reversed only for ControlCode from 200
                                        // up to but not including 300.
                                        curvesCopyForGuideTop = curvesCopyForGuideTop.RevereseCurves();
                                    }
                                    layerTrim.ContourCurves[TrimCategoryEnum.TopSide][0]
                                        .AddRange(curvesCopyForGuideTop);

                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                // The left and right sides are only joined and sorted bottom to
                                // top. They get no chain walk, no count check and no reversal.
                                if (!contour.LeftSideWithoutInnerCotourLoops.IsNullOrEmptyIList())
                                {
                                    //создаем копию и соределяем контур
                                    var curvesCopyForGuideLeft =
                                        CurveArrayUtils.ConnectecConnectedParallelCurves(contour.LeftSideWithoutInnerCotourLoops);
                                    curvesCopyForGuideLeft = curvesCopyForGuideLeft.OrderCurvesByDirection(
                                        frame.FrameVectors.BottomToTop);
                                    // All left-side curves go into the one list at index 0.
                                    layerTrim.ContourCurves[TrimCategoryEnum.LeftSide][0]
                                        .AddRange(curvesCopyForGuideLeft);
                                }

                            }
                            catch
                            {
                            }
                            try
                            {
                                if (!contour.RightSideWithoutInnerCotourLoops.IsNullOrEmptyIList())
                                {
                                    //создаем копию и соределяем контур
                                    var curvesCopyForGuideRight =
                                        CurveArrayUtils.ConnectecConnectedParallelCurves(contour.RightSideWithoutInnerCotourLoops);
                                    // Same treatment as the left side; the right side is also
                                    // ordered bottom to top, not top to bottom.
                                    curvesCopyForGuideRight = curvesCopyForGuideRight.OrderCurvesByDirection(
                                        frame.FrameVectors.BottomToTop);
                                    layerTrim.ContourCurves[TrimCategoryEnum.RightSide][0]
                                        .AddRange(curvesCopyForGuideRight);
                                }

                            }
                            catch
                            {
                            }
                            try
                            {
                                // Each inner contour becomes its own entry under InnerContours.
                                // One try surrounds the whole loop, so an exception on one contour
                                // also skips every contour after it.
                                if (!contour.InnerContourCurves.IsNullOrEmptyIList())
                                {
                                    foreach (var curves in contour.InnerContourCurves)
                                    {
                                        var curvesCopyForGuide =
                                            CurveArrayUtils.ConnectecConnectedParallelCurves(curves);
                                        if (!curvesCopyForGuide.IsNullOrEmptyIList())
                                        {
                                            // Orients the joined loop clockwise, starting from its
                                            // lowest-left point in the frame's left-to-right and
                                            // bottom-to-top axes.
                                            var resultCurves =
                                                CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(this._docH.Doc,
                                                    curvesCopyForGuide,
                                                    frame.FrameVectors.LeftToRight,
                                                    frame.FrameVectors.BottomToTop);
                                            // A count mismatch means the plain orientation lost
                                            // curves, so the variant that tolerates a gap in the
                                            // loop is tried.
                                            if (resultCurves.Count != curvesCopyForGuide.Count)
                                            {
                                                resultCurves = CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPointIncludingGap(this._docH.Doc,
                                                    curvesCopyForGuide,
                                                    frame.FrameVectors.LeftToRight,
                                                    frame.FrameVectors.BottomToTop);
                                            }

                                            // A contour whose count still differs after both
                                            // attempts is dropped without any trace.
                                            if (resultCurves.Count == curvesCopyForGuide.Count)
                                            {
                                                layerTrim.ContourCurves[TrimCategoryEnum.InnerContours]
                                                    .Add(resultCurves);
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                // Round loops are taken as they are, without joining or
                                // reorienting. They are accepted only as exactly two arcs that do
                                // not equal a round loop already collected for this layer.
                                if (!contour.RoundLoops.IsNullOrEmptyIList())
                                {
                                    foreach (var drillLoop in contour.RoundLoops)
                                    {
                                        if (!drillLoop.IsNullOrEmptyIList() && drillLoop.Count == 2 &&
                                            drillLoop
                                                .All(x => x is Arc) &&
                                            !layerTrim.ContourCurves[TrimCategoryEnum.RoundInnerLoops]
                                                .Any(loop => loop.AreEqual(drillLoop
                                                )))
                                        {
                                            // Stores the original loop list object, not a copy.
                                            layerTrim.ContourCurves[TrimCategoryEnum.RoundInnerLoops]
                                                .Add(drillLoop);
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                // Inner loops are joined and oriented clockwise like inner
                                // contours, but with no gap-tolerant retry, so a count mismatch
                                // simply drops the loop.
                                if (!contour.InnerLoops.IsNullOrEmptyIList())
                                {
                                    foreach (var loop in contour.InnerLoops)
                                    {
                                        var curvesCopyForGuide =
                                            CurveArrayUtils.ConnectecConnectedParallelCurves(loop);
                                        if (!curvesCopyForGuide.IsNullOrEmptyIList())
                                        {
                                            var resultCurves =
                                                CurvesAnalyzer.MakeCurvesGoClockwiseByLowestLeftPoint(this._docH.Doc,
                                                    curvesCopyForGuide,
                                                    frame.FrameVectors.LeftToRight,
                                                    frame.FrameVectors.BottomToTop);


                                            if (resultCurves.Count == curvesCopyForGuide.Count)
                                            {
                                                // A loop made only of arcs is filed with the round
                                                // loops. This goes through no two-curve limit and no
                                                // duplicate check, unlike the round loops above.
                                                if (resultCurves.All(c => c is Arc))
                                                {
                                                    layerTrim.ContourCurves[TrimCategoryEnum.RoundInnerLoops]
                                                        .Add(resultCurves);
                                                }
                                                else
                                                {
                                                    // Any loop with at least one non-arc curve stays an
                                                    // ordinary inner loop.
                                                    layerTrim.ContourCurves[TrimCategoryEnum.InnerLoops]
                                                        .Add(resultCurves);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch
                            {
                            }
                            try
                            {
                                // Helper curves are only joined and appended to the one list at
                                // index 0, with no ordering or orientation.
                                if (!contour.AdditionalCurves.IsNullOrEmptyIList())
                                {
                                    //создаем копию и соределяем контур
                                    var curvesCopyForGuideAdditionalCurves =
                                        CurveArrayUtils.ConnectecConnectedParallelCurves(contour.AdditionalCurves);
                                    layerTrim.ContourCurves[TrimCategoryEnum.AdditionalHelper][0]
                                        .AddRange(curvesCopyForGuideAdditionalCurves);
                                }
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            // With no main contour, the host's bounding planes are cut with the
                            // layer plane to get corner points.
                            var points = frame.BP.GetCornerPointsOfPlanesIntersectingPlane(layerPlane);
                            // The four indexes below expect the points in the order left bottom,
                            // right bottom, right top, left top. A non-empty list with fewer than
                            // four points throws into the outer catch.
                            if (!points.IsNullOrEmptyIList())
                            {
                                var vleftBottom = points[0];
                                var vrightBottom = points[1];
                                var vrightTop = points[2];
                                var vleftTop = points[3];

                                // The bottom category gets the bottom edge from left bottom to right
                                // bottom, and the top category the top edge from left top to
                                // right top, both with Z ignored.
                                layerTrim.ContourCurves[TrimCategoryEnum.BottomSide][0]
                                    .Add(vleftBottom.NewLine(vrightBottom, skipZ: true));
                                layerTrim.ContourCurves[TrimCategoryEnum.TopSide][0]
                                    .Add(vleftTop.NewLine(vrightTop, skipZ: true));
                            }
                        }

                        // Every paneling layer is added, even one whose categories all stayed
                        // empty; IsEmpty lets callers find those.
                        layersTrim.Add(layerTrim);
                    }
                }
            }
            catch (Exception)
            {
            }

            try
            {
                // An empty result is not cached, so the next call for this host runs the whole
                // collection again.
                if (!layersTrim.IsNullOrEmptyIList())
                {
                    // Creates the inner dictionary on the first result for this layer type and
                    // stores the host's list in it at once.
                    if (!this._cachedCurvesByFrameHost.ContainsKey(layerType))
                    {
                        this._cachedCurvesByFrameHost.Add(
                            layerType, 
                            new Dictionary<string, List<SheetLayerTrimmingCurve>>());
                        
                        this._cachedCurvesByFrameHost[layerType].Add(
                            frame.Frame.HostElement.UniqueId, 
                            layersTrim);
                    }else if (!this._cachedCurvesByFrameHost[layerType].ContainsKey(frame.Frame.HostElement.UniqueId))
                    {
                        this._cachedCurvesByFrameHost[layerType].Add(
                            frame.Frame.HostElement.UniqueId, 
                            layersTrim);
                    }
                    else
                    {
                        // Replaces an existing entry for this layer type and host with the new
                        // list.
                        this._cachedCurvesByFrameHost[layerType][frame.Frame.HostElement.UniqueId] =
                            layersTrim;
                    }
                }
            }
            catch
            {
            }

            // Returns the same list instance that was just cached, or an empty list when no
            // paneling layer was processed.
            return layersTrim;
        }
    }
}
