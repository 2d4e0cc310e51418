using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CncWood.Service.DataService;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.Profile;

namespace MideLia.CncWood.Service.Frame.LayeredFrame.Parsed
{
    /// <summary>
    /// A framed host parsed for the CNC export. Its box is taken along the host's frame vectors
    /// (left to right, bottom to top, normal) around the host's solid; the back plane is on the
    /// side the normal points away from. Parse adds a layer for every frame stored on the host,
    /// with the frame's members measured against that box.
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
        /// structure layer: the core's frame is the main frame, the others secondary frames. The
        /// layer lies in the plane of its face towards the core; its members are the frame's
        /// beams, given with the cuts parsed for them (cutsOfBeam; none when it is null).
        /// </summary>
        public static ParsedHost Parse(ExportedFrame frame, Func<FamilyInstance, List<ICut>> cutsOfBeam)
        {
            var host = new ParsedHost(frame, new List<IParsedLayer>());
            var doc = frame.HostElement.Document;
            var cutsFactory = new ParsedBeamCutsFactory();
            foreach (var totalFrame in TotalFrameUtils.GetTotalFramesFromElement(frame.HostElement))
            {
                var info = totalFrame.LayerInfo?.MainLayer;
                if (info == null)
                {
                    continue;
                }

                var normal = host.FrameVectors.Normal.Normalize();
                var exteriorFace = host.BP.Front.Origin.DotProduct(normal);
                var width = info.Layer?.Width ?? 0;
                var faceToCore = exteriorFace - info.DistanceFromExternalToCenter + (info.IsExteriorFromCore ? -width / 2 : width / 2);
                var origin = host.BP.Back.Origin + normal * (faceToCore - host.BP.Back.Origin.DotProduct(normal));
                var subLayer = new ParsedSubLayer(info.IsCore ? LayerDesignationType.MainFrame : LayerDesignationType.SecondaryFrame,
                    Plane.CreateByNormalAndOrigin(normal, origin), info, new List<TotalFrame> { totalFrame });

                var beams = totalFrame.GetAllFrameBeams(doc)
                    .Where(b => b?.Location is LocationCurve)
                    .Select(b => cutsFactory.Create(new ParsedBeam(b, host.BP), cutsOfBeam?.Invoke(b) ?? new List<ICut>()))
                    .ToList();
                host.Layers.Add(new ParsedLayerFrame(info.LayerIndex, new List<ParsedSubLayer> { subLayer }, beams));
            }

            return host;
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
