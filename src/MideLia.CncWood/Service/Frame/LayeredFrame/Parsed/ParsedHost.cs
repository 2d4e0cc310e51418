using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CncWood.Service.DataService;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.ElementUtils;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.GeometryAnalyzer.Enums;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Assemblies;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace MideLia.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// A framed host parsed for the CNC export. Its box is taken along the host's frame vectors
    /// (left to right, bottom to top, normal) around the host's solid; the back plane is on the
    /// side the normal points away from. Parse adds the host's frame and sheathing layers, with
    /// their members and outlines measured against that box.
    /// </summary>
    public class ParsedHost : IParsedHost
    {
        public ParsedHost(ExportedFrame frame, List<IParsedLayer> layers)
        {
            Frame = frame;
            Layers = layers ?? new List<IParsedLayer>();
            FrameVectors = frame.FrameVectors ?? new FrameVectors(frame.HostElement);

            var x = FrameVectors.LeftToRight.Normalize();
            var y = FrameVectors.BottomToTop.Normalize();
            var z = FrameVectors.Normal.Normalize();
            var points = HostPoints(frame.HostElement);
            double minX = points.Min(p => p.DotProduct(x)), maxX = points.Max(p => p.DotProduct(x));
            double minY = points.Min(p => p.DotProduct(y)), maxY = points.Max(p => p.DotProduct(y));
            double minZ = points.Min(p => p.DotProduct(z)), maxZ = points.Max(p => p.DotProduct(z));
            Func<double, double, double, XYZ> at = (a, b, c) => x * a + y * b + z * c;

            BP = new BoundingPlanes(
                Plane.CreateByNormalAndOrigin(x, at(minX, minY, minZ)),
                Plane.CreateByNormalAndOrigin(x.Negate(), at(maxX, minY, minZ)),
                Plane.CreateByNormalAndOrigin(y.Negate(), at(minX, maxY, minZ)),
                Plane.CreateByNormalAndOrigin(y, at(minX, minY, minZ)),
                Plane.CreateByNormalAndOrigin(z.Negate(), at(minX, minY, maxZ)),
                Plane.CreateByNormalAndOrigin(z, at(minX, minY, minZ)));
            BoundingL = maxX - minX;
            BoundingH = maxY - minY;
            BoundingThickness = maxZ - minZ;

            var toHost = Transform.Identity;
            toHost.BasisX = x;
            toHost.BasisY = y;
            toHost.BasisZ = z;
            RotationToXYZTransform = toHost.Inverse;
        }

        public ExportedFrame Frame { get; }

        public BoundingPlanes BP { get; }

        public Transform RotationToXYZTransform { get; }

        public FrameVectors FrameVectors { get; }

        public double BoundingL { get; }

        public double BoundingH { get; }

        public double BoundingThickness { get; }

        public List<IParsedLayer> Layers { get; }

        /// <summary>
        /// The host with a layer for every frame stored on it that still has its compound
        /// structure layer, and for every sheathing or paneling layer (by the host type's layer
        /// links) that is not framed and has parts. The core's frame is the main frame; another
        /// frame is what its layer link says (sidings, nailers), else a secondary frame. A layer
        /// lies in the plane of its face towards the core. A frame layer's members are the
        /// frame's beams with their end cuts; a sheathing layer's outlines are those of its parts
        /// that are not divided further, one a sheet.
        /// </summary>
        public static ParsedHost Parse(ExportedFrame frame)
        {
            var host = new ParsedHost(frame, new List<IParsedLayer>());
            var doc = frame.HostElement.Document;
            var cutsFactory = new ParsedBeamCutsFactory();
            var links = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(frame.HostElement.GetHostObjectType());
            foreach (var totalFrame in TotalFrameUtils.GetTotalFramesFromElement(frame.HostElement))
            {
                var info = totalFrame.LayerInfo?.MainLayer;
                if (info == null)
                {
                    continue;
                }

                var designation = info.IsCore ? LayerDesignationType.MainFrame : FrameDesignation(links?.FindInConfig(doc, info)?.FramingLayerType);
                var beams = totalFrame.GetAllFrameBeams(doc)
                    .Where(b => b?.Location is LocationCurve)
                    .Select(b =>
                    {
                        var beam = new ParsedBeam(b, host.BP);
                        return cutsFactory.Create(beam, EndCuts(b, beam));
                    })
                    .ToList();
                host.Layers.Add(new ParsedLayerFrame(info.LayerIndex,
                    new List<ParsedSubLayer> { host.SubLayer(designation, info, new List<TotalFrame> { totalFrame }) }, beams));
            }

            foreach (var sheathing in AssemblyPartsByConfigUtilities.GetSheathingPartsWithLinkInfo(new FramingHost(frame.HostElement), true))
            {
                var info = sheathing.LayerWithLinkInfo.Layer;
                var sheets = sheathing.Parts.Where(p => !PartUtils.GetAssociatedParts(doc, p.Id, true, false).Any()).ToList();
                if (host.Layers.Any(l => l.LayerIndex == info.LayerIndex) || !sheets.Any())
                {
                    continue;
                }

                var designation = sheathing.LayerWithLinkInfo.LayerWithLinkInfo.FramingLayerType == FrameLayerType.Paneling
                    ? LayerDesignationType.Panel
                    : LayerDesignationType.Sheathing;
                host.Layers.Add(new ParsedLayerPaneling(info.LayerIndex, new List<ParsedSubLayer> { host.SubLayer(designation, info, null) }, null,
                    sheets.Select(p => new ContourAnalyzerByVectors(new[] { p }, host.FrameVectors, host.BP)).ToList(),
                    new ContourAnalyzerByVectors(sheets, host.FrameVectors, host.BP)));
            }

            return host;
        }

        /// <summary>
        /// The compound structure layer as a sub-layer lying in the plane of its face towards the
        /// core.
        /// </summary>
        private ParsedSubLayer SubLayer(LayerDesignationType designation, CompoundStructureLayerInfo info, List<TotalFrame> frames)
        {
            var normal = FrameVectors.Normal.Normalize();
            var exteriorFace = BP.Front.Origin.DotProduct(normal);
            var width = info.Layer?.Width ?? 0;
            var faceToCore = exteriorFace - info.DistanceFromExternalToCenter + (info.IsExteriorFromCore ? -width / 2 : width / 2);
            var origin = BP.Back.Origin + normal * (faceToCore - BP.Back.Origin.DotProduct(normal));
            return new ParsedSubLayer(designation, Plane.CreateByNormalAndOrigin(normal, origin), info, frames);
        }

        /// <summary>
        /// What a frame layer other than the core is, by its layer link: sidings and nailers, else
        /// a secondary frame.
        /// </summary>
        private static LayerDesignationType FrameDesignation(FrameLayerType? layerType)
        {
            switch (layerType)
            {
                case FrameLayerType.Siding:
                    return LayerDesignationType.HorizontalSiding;
                case FrameLayerType.VerticalSiding:
                    return LayerDesignationType.VerticalSiding;
                case FrameLayerType.Nailer:
                    return LayerDesignationType.VerticalNailer;
                default:
                    return LayerDesignationType.SecondaryFrame;
            }
        }

        /// <summary>
        /// The saw cuts at the member's two ends, at its start and at its length: each at the
        /// angle its end face (the face of its solid turned most along or against its axis)
        /// makes with the axis, so a square end is cut at 90 degrees. None without solids.
        /// </summary>
        private static List<ICut> EndCuts(Element member, ParsedBeam beam)
        {
            var axis = beam.LC_by_Solids;
            var along = (axis.GetEndPoint(1) - axis.GetEndPoint(0)).Normalize();
            var faces = new List<PlanarFace>();
            CollectFaces(member.get_Geometry(new Options()), faces);
            if (!faces.Any())
            {
                return new List<ICut>();
            }

            var startFace = faces.OrderBy(f => f.FaceNormal.DotProduct(along)).First();
            var endFace = faces.OrderByDescending(f => f.FaceNormal.DotProduct(along)).First();
            return new List<ICut>
            {
                new MachineOperation { Position = CutPosition.Start1, Angle = Math.Asin(Math.Min(1, Math.Abs(startFace.FaceNormal.DotProduct(along)))) },
                new MachineOperation
                {
                    Position = CutPosition.End1, DistanceFromStart1 = beam.L_by_Solids,
                    Angle = Math.Asin(Math.Min(1, Math.Abs(endFace.FaceNormal.DotProduct(along))))
                }
            };
        }

        private static void CollectFaces(GeometryElement geometry, List<PlanarFace> faces)
        {
            foreach (var item in geometry ?? Enumerable.Empty<GeometryObject>())
            {
                if (item is Solid solid && solid.Volume > 0)
                {
                    faces.AddRange(solid.Faces.OfType<PlanarFace>());
                }
                else if (item is GeometryInstance instance)
                {
                    CollectFaces(instance.GetInstanceGeometry(), faces);
                }
            }
        }

        private static List<XYZ> HostPoints(Element host)
        {
            var points = new List<XYZ>();
            var geometry = host.get_Geometry(new Options());
            if (geometry != null)
            {
                foreach (var solid in geometry.OfType<Solid>().Where(s => s.Volume > 0))
                {
                    foreach (Edge edge in solid.Edges)
                    {
                        points.AddRange(edge.Tessellate());
                    }
                }
            }

            if (!points.Any())
            {
                var box = host.get_BoundingBox(null);
                if (box != null)
                {
                    points.Add(box.Min);
                    points.Add(box.Max);
                }
            }

            if (!points.Any())
            {
                throw new ArgumentException("The host has neither geometry nor a bounding box.", nameof(host));
            }

            return points;
        }
    }
}
