// Stands in for the host's API (Autodesk.Revit.DB.Solid): a closed solid. The stand-in's solids are prisms: a planar
// polygon (with holes) swept straight along a vector, with real faces, edges, volume and centroid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Solid : GeometryObject
    {
        private readonly List<List<XYZ>> _baseLoops;
        private readonly XYZ _sweep;

        /// <summary>The base loops (outer first) are turned counter-clockwise about the sweep; holes clockwise.</summary>
        internal Solid(IList<IList<XYZ>> baseLoops, XYZ sweep)
        {
            _sweep = sweep;
            var direction = sweep.Normalize();
            _baseLoops = baseLoops.Select((loop, index) =>
            {
                var points = loop.ToList();
                var counterClockwise = NewellNormal(points).DotProduct(direction) > 0;
                if (counterClockwise != (index == 0))
                {
                    points.Reverse();
                }
                return points;
            }).ToList();
            Faces = BuildFaces();
            Edges = BuildEdges();
        }

        public FaceArray Faces { get; }

        public EdgeArray Edges { get; }

        public double Volume => BaseFace.Area * Math.Abs(_sweep.DotProduct(BaseFace.FaceNormal));

        private PlanarFace BaseFace => (PlanarFace)Faces.get_Item(0);

        internal static XYZ NewellNormal(IList<XYZ> points)
        {
            double nx = 0, ny = 0, nz = 0;
            for (var i = 0; i < points.Count; i++)
            {
                var p = points[i];
                var q = points[(i + 1) % points.Count];
                nx += (p.Y - q.Y) * (p.Z + q.Z);
                ny += (p.Z - q.Z) * (p.X + q.X);
                nz += (p.X - q.X) * (p.Y + q.Y);
            }
            return new XYZ(nx, ny, nz);
        }

        private FaceArray BuildFaces()
        {
            var faces = new FaceArray();
            var direction = _sweep.Normalize();
            var planeNormal = NewellNormal(_baseLoops[0]).Normalize();
            // Bottom: the base loops reversed, facing against the sweep; top: the loops moved along the sweep.
            faces.Append(new PlanarFace(_baseLoops.Select(l => (IList<XYZ>)Enumerable.Reverse(l).ToList()).ToList(), planeNormal.Negate()));
            faces.Append(new PlanarFace(_baseLoops.Select(l => (IList<XYZ>)l.Select(p => p.Add(_sweep)).ToList()).ToList(), planeNormal));
            foreach (var loop in _baseLoops)
            {
                for (var i = 0; i < loop.Count; i++)
                {
                    var a = loop[i];
                    var b = loop[(i + 1) % loop.Count];
                    var outward = b.Subtract(a).CrossProduct(direction).Normalize();
                    faces.Append(new PlanarFace(new List<IList<XYZ>> { new List<XYZ> { a, b, b.Add(_sweep), a.Add(_sweep) } }, outward));
                }
            }
            return faces;
        }

        private EdgeArray BuildEdges()
        {
            var edges = new EdgeArray();
            foreach (var loop in _baseLoops)
            {
                for (var i = 0; i < loop.Count; i++)
                {
                    var a = loop[i];
                    var b = loop[(i + 1) % loop.Count];
                    edges.Append(new Edge(Line.CreateBound(a, b)));
                    edges.Append(new Edge(Line.CreateBound(a.Add(_sweep), b.Add(_sweep))));
                    edges.Append(new Edge(Line.CreateBound(a, a.Add(_sweep))));
                }
            }
            return edges;
        }

        public BoundingBoxXYZ GetBoundingBox()
        {
            var points = _baseLoops[0].Concat(_baseLoops[0].Select(p => p.Add(_sweep))).ToList();
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
                Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z)),
            };
        }

        internal Solid CreateTransformed(Transform transform)
        {
            return new Solid(_baseLoops.Select(l => (IList<XYZ>)l.Select(transform.OfPoint).ToList()).ToList(), transform.OfVector(_sweep));
        }
    }
}
