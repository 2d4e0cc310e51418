/*
 * Decides how a layer of one wall meets a wall that joins it at a T. It finds which layer of the
 * joining wall lines up with it, where gaps must be left, and whether the joint can be made
 * without splitting. Each public entry point loads lightweight type configurations for both walls
 * and resolves each layer's configuration with FindInConfig. It then walks a wall's layers in an
 * order flipped by the sign of a dot product between one wall's normal and the other wall's
 * end-to-end vector. Walks stop at a core-boundary layer whose framing type is Frame or WoodLog,
 * and errors inside them become an empty, partial, null or false result.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes; // HostObjectAttrbutesAndLayerInfo
using MideLia.CompoundStructureExtensions.Classes;        // CompoundStructureLayerInfo
using MideLia.CompoundStructureExtensions.Utilities;      // HostObjectProfileUtilities
using MideLia.ElementUtils;                               // HostObjectUtilities
using MideLia.Geometry;                                   // LocationUtils, CurveUtils, VectorUtils
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig; // Config.ConfigurationType
using Config = MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;      // HostObjectLayerConfigVM, FrameLayerType, LayerComparer

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    public static class LayerJoinUtilities
    {
        /// <summary>
        /// Check whether the configuration type allows T-joins without splits.
        /// </summary>
        /// <param name="ct"></param>
        /// <returns></returns>
        public static bool IsTJoinAllowedWithoutSplits(
            Config.ConfigurationType ct)
        {
            // Only wood and wood log configurations let a T-join pass without splitting
            // layers.
            return (ct == Config.ConfigurationType.Wood
                || ct == Config.ConfigurationType.WoodLog);
        }

        /// <summary>
        /// Check whether the layer type allows T-joins without splits.
        /// </summary>
        /// <param name="layerType"></param>
        /// <returns></returns>
        public static bool IsTJoinAllowedWithoutSplits(FrameLayerType layerType)
        {
            // Layer-type form of the check above: only Frame and WoodLog layers pass, and every
            // walk below treats such a layer inside the core boundary as a point where it stops.
            return layerType is FrameLayerType.Frame
                or FrameLayerType.WoodLog;
        }

        /// <summary>
        /// Loads both walls' type configurations, resolves the configuration of the given layer and
        /// hands everything to IsGapNeeded; failures while loading are not caught here and reach
        /// the caller.
        /// </summary>
        public static List<LayerGap> GetGapFromTConnectingWall(
            HostObject currentWall,
            HostObject tConnectingWall,
            CompoundStructureLayerInfo currentWallsLayer,
            WallAndInteger wai,
            XYZ bottomToTop)
        {
            var doc = currentWall.Document;
            var tConnectingWallTypeConfig = HostObjectAttrbutesAndLayerInfo
                .GetHostObjectLinkInfoUpdatedLightweightVersion(tConnectingWall.GetHostObjectType());
            var currentWallTypeConfig = HostObjectAttrbutesAndLayerInfo
                .GetHostObjectLinkInfoUpdatedLightweightVersion(currentWall.GetHostObjectType());
            var currentWallLayerConfig = currentWallTypeConfig.FindInConfig(doc, currentWallsLayer);
            var list = IsGapNeeded(
                currentWallsLayer,
                currentWallTypeConfig, currentWallLayerConfig, currentWall,
                tConnectingWall, tConnectingWallTypeConfig, wai, bottomToTop);

            return list;
        }
        /// <summary>
        /// Finds the layer of tConnectingWall whose framing layer type equals that of
        /// currentWallsLayer, walking from the side chosen by the direction check; any exception
        /// gives null.
        /// </summary>
        public static CompoundStructureLayerInfo GetLayerFromWallByLayerOfOtherWall(
            CompoundStructureLayerInfo currentWallsLayer,
            HostObject currentWall,
            HostObject tConnectingWall,
            int joinerWallEnd)
        {
            try
            {
                Document doc = tConnectingWall.Document;
                // This is currentWall's type configuration, used to resolve currentWallsLayer; cw
                // holds tConnectingWall's and resolves each of its layers.
                var tConnectingWallTypeConfig = HostObjectAttrbutesAndLayerInfo
                    .GetHostObjectLinkInfoUpdatedLightweightVersion(currentWall.GetHostObjectType());
                var cw = HostObjectAttrbutesAndLayerInfo
                    .GetHostObjectLinkInfoUpdatedLightweightVersion(tConnectingWall.GetHostObjectType());
                var currentWallLayerConfig = tConnectingWallTypeConfig.FindInConfig(doc, currentWallsLayer);
                Curve cc = currentWall.GetLocationCurveCurve();
                XYZ normal = tConnectingWall.GetHostObjectNormal();
                // Vector between the end of currentWall's curve numbered joinerWallEnd and the
                // opposite end, whose index (joinerWallEnd + 1) % 2 maps 0 to 1 and 1 to 0.
                var joinerWallVector = CurveUtils.GetEndPoint(cc, joinerWallEnd).GetVector(CurveUtils.GetEndPoint(cc, (joinerWallEnd + 1) % 2));
                bool reverseDirection = false;
                // A positive dot product with tConnectingWall's normal keeps the order from
                // GetAllLayers; zero, including a perpendicular vector, or a negative value
                // reverses the list in place.
                if (normal.DotProduct(joinerWallVector) > 0)
                {
                    reverseDirection = true;
                }
                var allLayers = tConnectingWall.GetAllLayers();
                if (!reverseDirection)
                {
                    allLayers.Reverse();
                }

                bool reached = false;

                for (int i = 0; i < allLayers.Count; i++)
                {
                    var layerFromTconnectingWall = allLayers[i];
                    var cwLayerType = cw.FindInConfig(doc, layerFromTconnectingWall);

                    bool equal = cwLayerType.FramingLayerType == currentWallLayerConfig.FramingLayerType;
                    if (equal)
                    {
                        return layerFromTconnectingWall;
                    }
                    // Checked after the type comparison, so a matching core layer is still
                    // returned, while a non-matching core Frame or WoodLog layer ends the search.
                    reached = cwLayerType.IsInCoreBoundary && LayerJoinUtilities.IsTJoinAllowedWithoutSplits(cwLayerType.FramingLayerType);
                    if (reached)
                    {
                        break;
                    }
                }
                // Reached when the walk stops or ends without a match; the fallback looks at the
                // whole ordered list, not only at the layers walked.
                return allLayers.FirstOrDefault(x => !x.IsVirtualLayer());
            }
            catch
            {

            }
            return null;
        }
        /// <summary>
        /// Walks currentWall's layers until it finds currentWallsLayer, then adds one LayerGap for
        /// each layer of tConnectingWall whose framing type first appears in currentWall further
        /// along the walk than that layer. A gap sits where the two layers' center lines cross and
        /// is as wide as the joining wall's layer. The list is empty when a core Frame or WoodLog
        /// layer comes first, and holds only the gaps found so far if an exception is thrown.
        /// </summary>
        public static List<LayerGap> IsGapNeeded(
            CompoundStructureLayerInfo currentWallsLayer,
            HostObjectAttrbutesAndLayerInfo currentWallTypeConfig,
            HostObjectLayerConfigVM currentWallLayerConfig,
            HostObject currentWall,
            HostObject tConnectingWall,
            HostObjectAttrbutesAndLayerInfo tConnectingWallTypeConfig,
            WallAndInteger wai,
            XYZ bottomToTop)
        {
            var list = new List<LayerGap>();
            bool reached = false;
            try
            {
                Document doc = tConnectingWall.Document;
                Curve cc = tConnectingWall.GetLocationCurveCurve();
                XYZ normal = currentWall.GetHostObjectNormal();
                // Same direction check as in GetLayerFromWallByLayerOfOtherWall with the roles
                // swapped: the vector runs along tConnectingWall's curve from the end numbered
                // wai._wall0End, and currentWall's normal decides the order.
                var joinerWallVector = CurveUtils.GetEndPoint(cc, wai._wall0End).GetVector(CurveUtils.GetEndPoint(cc, (wai._wall0End + 1) % 2));
                bool reverseDirection = false;
                if (normal.DotProduct(joinerWallVector) > 0)
                {
                    reverseDirection = true;
                }
                var allLayers = currentWall.GetAllLayers();
                if (!reverseDirection)
                {
                    allLayers.Reverse();
                }

                for (int i = 0; i < allLayers.Count; i++)
                {
                    var layerFromCurrentWall = allLayers[i];

                    bool equal = LayerComparer.IsEqual(doc, layerFromCurrentWall, currentWallsLayer);
                    var currentWallLayerTypeConfig = currentWallTypeConfig.FindInConfig(doc, layerFromCurrentWall);

                    // The stop check comes before the equality check, so if currentWallsLayer is
                    // itself a core Frame or WoodLog layer, no gaps are produced.
                    reached = currentWallLayerTypeConfig.IsInCoreBoundary && LayerJoinUtilities.IsTJoinAllowedWithoutSplits(currentWallLayerTypeConfig.FramingLayerType);
                    if (reached)
                        break;

                    if (equal)
                    {
                        // The joining wall's layers are taken in GetAllLayers order, without the
                        // direction flip.
                        var outerLayersFromTconnectingWall = tConnectingWall.GetAllLayers();
                        for (int j = 0; j < outerLayersFromTconnectingWall.Count; j++)
                        {
                            var layerFromTconnectingWall = outerLayersFromTconnectingWall[j];
                            var currentWallLayerLayerTypeConfig = tConnectingWallTypeConfig.FindInConfig(doc, layerFromTconnectingWall);
                            bool ok = false;
                            // Looks for the first layer of currentWall, from the start of the
                            // walk, with the same framing type as this joining-wall layer; a gap
                            // is needed only when that match lies beyond index i. Example: with
                            // the target at i = 2, a first match at k = 1 gives no gap, while one
                            // at k = 4 gives a gap.
                            for (int k = 0; k < allLayers.Count; k++)
                            {
                                var layerFromCurrentWall1 = allLayers[k];
                                var tConnectingWallLayerTypeConfig = currentWallTypeConfig.FindInConfig(doc, layerFromCurrentWall1);
                                reached = currentWallLayerTypeConfig.IsInCoreBoundary && LayerJoinUtilities.IsTJoinAllowedWithoutSplits(currentWallLayerTypeConfig.FramingLayerType);
                                if (reached)
                                    break;
                                bool equal1 = (currentWallLayerLayerTypeConfig.FramingLayerType == tConnectingWallLayerTypeConfig.FramingLayerType);
                                if (equal1)
                                {
                                    if (k <= i)
                                    {
                                        // case wallOb2.comp0.10 wallOb1.comp0.16, wallOb2.comp0.61 and wallOb1.comp0.71
                                        break;
                                    }
                                    ok = true;
                                    break;
                                }
                                // A core Frame or WoodLog layer at k that did not match ends the
                                // search with no gap for this joining-wall layer.
                                reached = tConnectingWallLayerTypeConfig.IsInCoreBoundary && LayerJoinUtilities.IsTJoinAllowedWithoutSplits(tConnectingWallLayerTypeConfig.FramingLayerType);
                                if (reached)
                                    break;
                            }
                            if (ok)
                            {
                                // Both center curves are projected onto a plane built from
                                // bottomToTop and the start of the current layer's center curve.
                                // They are then lengthened by 100 at each end, so lines that would
                                // meet only beyond their ends still give an intersection.
                                Plane plane = PlaneUtils.NewPlane(
                                     bottomToTop,
                                     CurveUtils.GetEndPoint(layerFromCurrentWall.CenterCurve, 0));
                                var line = ProjectionUtils.LineProjectationOnPlane(plane, layerFromCurrentWall.CenterCurve as Line);
                                var line1 = ProjectionUtils.LineProjectationOnPlane(plane, layerFromTconnectingWall.CenterCurve as Line);
                                line = line.LengthenLine(100, 100);
                                line1 = line1.LengthenLine(100, 100);
                                var intersection = line.GetCurvesIntersectionPoint(line1);
                                if (intersection != null)
                                {
                                    LayerGap lg = new LayerGap();
                                    lg.MidPoint = intersection;
                                    lg.Width = layerFromTconnectingWall.Layer.Width;
                                    list.Add(lg);
                                }

                            }
                        }
                        // Only the first occurrence of currentWallsLayer is handled; the walk ends
                        // once its gaps are collected.
                        break;
                    }
                }

            }
            catch
            {

            }
            return list;
        }
        /// <summary>
        /// Loads both walls' type configurations and the given layer's configuration, then defers
        /// to the private overload; loading errors are not caught here.
        /// </summary>
        public static bool IsTjoinNeededForTwithGap(
            HostObject currentWall,
            HostObject tConnectingWall,
            CompoundStructureLayerInfo currentWallsLayer,
            WallAndInteger wai,
            XYZ bottomToTop)
        {
            var doc = currentWall.Document;
            var tConnectingWallTypeConfig = HostObjectAttrbutesAndLayerInfo
                .GetHostObjectLinkInfoUpdatedLightweightVersion(tConnectingWall.GetHostObjectType());
            var currentWallTypeConfig = HostObjectAttrbutesAndLayerInfo
                .GetHostObjectLinkInfoUpdatedLightweightVersion(currentWall.GetHostObjectType());
            var currentWallLayerConfig = currentWallTypeConfig.FindInConfig(doc, currentWallsLayer);
            return IsTjoinNeededForTwithGap(
                currentWallsLayer,
                currentWallTypeConfig, currentWallLayerConfig, currentWall,
                tConnectingWall, tConnectingWallTypeConfig, wai, bottomToTop);
        }

        /// <summary>
        /// Returns true only when currentWallsLayer is reached before any other layer that stops
        /// the walk, and its type is neither sheathing, paneling, siding nor Free but is Frame,
        /// WoodLog or a secondary frame. Every other outcome returns false, including an exception
        /// or a walk that ends without finding the layer.
        /// </summary>
        private static bool IsTjoinNeededForTwithGap(
            CompoundStructureLayerInfo currentWallsLayer,
            HostObjectAttrbutesAndLayerInfo currentWallTypeConfig,
            HostObjectLayerConfigVM currentWallLayerConfig,
            HostObject currentWall,
            HostObject tConnectingWall,
            HostObjectAttrbutesAndLayerInfo tConnectingWallTypeConfig,
            WallAndInteger wai,
            XYZ bottomToTop)
        {
            bool ok = false;
            try
            {

                Document doc = tConnectingWall.Document;
                Curve cc = tConnectingWall.GetLocationCurveCurve();
                XYZ normal = currentWall.GetHostObjectNormal();
                var joinerWallVector = CurveUtils.GetEndPoint(cc, wai._wall0End).GetVector(CurveUtils.GetEndPoint(cc, (wai._wall0End + 1) % 2));
                bool reverseDirection = false;
                if (normal.DotProduct(joinerWallVector) > 0)
                {
                    reverseDirection = true;
                }
                var allLayers = currentWall.GetAllLayers();
                if (!reverseDirection)
                {
                    allLayers.Reverse();
                }
                bool reached = false;
                bool plgReached = false;
                for (int i = 0; i < allLayers.Count; i++)
                {
                    var layerFromCurrentWall = allLayers[i];
                    var isCurrentWallsLayer = LayerComparer.IsEqual(doc, layerFromCurrentWall, currentWallsLayer);
                    var cwLayer = currentWallTypeConfig.FindInConfig(doc, layerFromCurrentWall);
                    // A layer counts here if its framing type is not sheathing or paneling, not
                    // siding and not Free; such a layer ends the walk when it is not the target,
                    // just as a core Frame or WoodLog layer does.
                    var plgLayer = !cwLayer.FramingLayerType.IsSheathingOrPaneling()
                        && !cwLayer.FramingLayerType.IsSiding()
                        && cwLayer.FramingLayerType != FrameLayerType.Free;

                    reached = cwLayer.IsInCoreBoundary
                        && LayerJoinUtilities.IsTJoinAllowedWithoutSplits(cwLayer.FramingLayerType);
                    plgReached = plgLayer;
                    if ((reached && !isCurrentWallsLayer) || plgReached && !isCurrentWallsLayer)
                        break;
                    if (isCurrentWallsLayer && !plgReached)
                        return false;
                    if(isCurrentWallsLayer && !(LayerJoinUtilities.IsTJoinAllowedWithoutSplits(cwLayer.FramingLayerType))
                        && !(cwLayer.FramingLayerType.IsSecomdaryFrame()))
                        return false;
                    // Here the target counts as above and its type is Frame, WoodLog or a
                    // secondary frame.
                    if (isCurrentWallsLayer && plgLayer)
                        return true;
                }
            }
            catch
            {

            }
            return ok;
        }

    }
}
