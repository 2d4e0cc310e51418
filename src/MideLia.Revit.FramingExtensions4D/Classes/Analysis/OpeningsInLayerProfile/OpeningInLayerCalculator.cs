using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.Geometry.DataClasses;
using MideLia.GeometryAnalyzer.Analyzers;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Analysis.OpeningsInLayerProfile
{
    /// <summary>
    /// The outlines of a host's openings (doors, windows, rectangular openings) in one layer of
    /// the host: each opening's extent along the frame's left-to-right and bottom-to-top vectors,
    /// moved onto the middle plane of the layer and split into bottom, right, top and left curves.
    /// </summary>
    public class OpeningInLayerCalculator
    {
        private const double MinSize = 1e-6;

        private readonly FramingHost _framingHost;
        private readonly CompoundStructureLayerInfo _layer;

        public OpeningInLayerCalculator(FramingHost framingHost, CompoundStructureLayerInfo layer)
        {
            _framingHost = framingHost;
            _layer = layer;
        }

        /// <summary>
        /// One list per opening of the host, holding the opening's outline in the layer. Openings
        /// without a box or with no extent in the frame plane are left out; empty without host
        /// or layer.
        /// </summary>
        public List<List<ProfileCurveModel>> CalculateOffsetedProfiles()
        {
            var result = new List<List<ProfileCurveModel>>();
            var host = _framingHost?.ParentHost;
            if (host == null || _layer == null)
            {
                return result;
            }

            var vectors = _framingHost.Fv;
            var x = vectors.LeftToRight.Normalize();
            var y = vectors.BottomToTop.Normalize();
            var normal = vectors.Normal.Normalize();
            var layerLevel = GetLayerMiddleLevel(host, normal);
            if (layerLevel == null)
            {
                return result;
            }

            foreach (var insertId in host.FindInserts(true, false, false, false))
            {
                var box = host.Document.GetElement(insertId)?.get_BoundingBox(null);
                if (box == null)
                {
                    continue;
                }

                var corners = GetCorners(box);
                var minU = corners.Min(p => p.DotProduct(x));
                var maxU = corners.Max(p => p.DotProduct(x));
                var minV = corners.Min(p => p.DotProduct(y));
                var maxV = corners.Max(p => p.DotProduct(y));
                if (maxU - minU < MinSize || maxV - minV < MinSize)
                {
                    continue;
                }

                XYZ Point(double u, double v) => x * u + y * v + normal * layerLevel.Value;
                var curves = new List<Curve>
                {
                    Line.CreateBound(Point(minU, minV), Point(maxU, minV)),
                    Line.CreateBound(Point(maxU, minV), Point(maxU, maxV)),
                    Line.CreateBound(Point(maxU, maxV), Point(minU, maxV)),
                    Line.CreateBound(Point(minU, maxV), Point(minU, minV))
                };
                result.Add(new List<ProfileCurveModel>
                {
                    ProfileCurveModelAnalyzer.GetProfileCurveModel(curves, x, y, true)
                });
            }

            return result;
        }

        /// <summary>
        /// The middle of the layer as a distance along the frame normal (which points to the
        /// host's exterior face): from the wall's layer centre curve, else from the host's box
        /// face farthest along the normal.
        /// </summary>
        private double? GetLayerMiddleLevel(HostObject host, XYZ normal)
        {
            if (_layer.CenterCurve != null)
            {
                return _layer.CenterCurve.GetEndPoint(0).DotProduct(normal);
            }

            var box = host.get_BoundingBox(null);
            if (box == null)
            {
                return null;
            }
            var exteriorFace = GetCorners(box).Max(p => p.DotProduct(normal));
            return exteriorFace - _layer.DistanceFromExternalToCenter;
        }

        private static List<XYZ> GetCorners(BoundingBoxXYZ box)
        {
            var transform = box.Transform ?? Transform.Identity;
            var result = new List<XYZ>();
            foreach (var px in new[] { box.Min.X, box.Max.X })
            {
                foreach (var py in new[] { box.Min.Y, box.Max.Y })
                {
                    foreach (var pz in new[] { box.Min.Z, box.Max.Z })
                    {
                        result.Add(transform.OfPoint(new XYZ(px, py, pz)));
                    }
                }
            }
            return result;
        }
    }
}
