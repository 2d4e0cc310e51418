using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.CompoundStructureExtensions.Classes;
using MideLia.CompoundStructureExtensions.Utilities;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using MideLia.GeometryAnalyzer.ValueObjects;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace MideLia.Revit.FramingExtensions4D.Classes.Profile
{
    /// <summary>
    /// Builds the profile of a frame host in one of its layers: the outline of the host on the
    /// plane of the layer, with and without the outlines of the openings it hosts.
    /// </summary>
    public static class HostObjectProfileInLayerUtils
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// The host's profile in the layer (the layer of this host like the one asked for, the
        /// core when none is asked). A wall's profile is its elevation: its location curve at the
        /// base and at the top, closed by its ends, on the plane through the middle of the layer
        /// (of the core unless useCurrentLayerAsProfileFace); a straight wall's elevation is the outline of its
        /// exterior face, so a sloped or gable top is kept. Any other host gives the rectangle
        /// of its top face (of its extent when it shows none) on the plane through the middle of the layer. The frame's offsets, when
        /// given, move each edge inwards.
        /// </summary>
        public static HostObjectProfileInLayer GetFrameHostsProfileInLayer(this Element host, CompoundStructureLayerInfo layer,
            bool? useCurrentLayerAsProfileFace, OffsetInfo offsetInfo = null)
        {
            var frameHost = new FramingHost(host);
            FrameVectorBase fv = frameHost.Fv;
            CompoundStructureLayerInfo currentLayer = new HostObjectProfileInLayer(frameHost, layer, null, null, null).GetCurrentLayer();

            Curve baseCurve;
            double bottom;
            double top;
            Arc arc = null;
            if (frameHost.ParentHost is Wall wall && wall.Location is LocationCurve location)
            {
                double ignored;
                baseCurve = useCurrentLayerAsProfileFace == true && currentLayer?.CenterCurve != null
                    ? currentLayer.CenterCurve
                    : HostObjectProfileUtilities.GetCoreLayerCurve(wall, out ignored) ?? location.Curve;
                var level = wall.Document.GetElement(wall.LevelId) as Level;
                bottom = (level?.Elevation ?? 0) + (wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET)?.AsDouble() ?? 0);
                top = bottom + (wall.get_Parameter(BuiltInParameter.WALL_USER_HEIGHT_PARAM)?.AsDouble() ?? 0);
                arc = baseCurve as Arc;
            }
            else
            {
                BoundingBoxXYZ box = (frameHost.ParentHost ?? host).get_BoundingBox(null);
                if (box == null)
                {
                    return new HostObjectProfileInLayer(frameHost, layer, null, null, null);
                }
                return GetExtentProfile(frameHost, layer, fv, box);
            }

            XYZ start = baseCurve.GetEndPoint(0);
            XYZ end = baseCurve.GetEndPoint(1);
            var plane = new FrameDatumPlane(frameHost, Plane.CreateByNormalAndOrigin(fv.Normal, new XYZ(start.X, start.Y, bottom)), arc);
            CurveArray outline = arc == null ? SideFaceOutline(wall, plane.FramePlane, start, end, offsetInfo) : null;
            if (outline != null)
            {
                return new HostObjectProfileInLayer(frameHost, layer, plane, outline, WithOpenings(frameHost, plane, outline));
            }

            if (offsetInfo != null)
            {
                bottom += offsetInfo.BottomOffset;
                top -= offsetInfo.TopOffset;
                baseCurve = Trim(baseCurve, offsetInfo.LeftOffset, offsetInfo.RightOffset);
                start = baseCurve.GetEndPoint(0);
                end = baseCurve.GetEndPoint(1);
            }

            Curve bottomCurve = AtHeight(baseCurve, bottom);
            Curve topCurve = AtHeight(baseCurve, top).CreateReversed();
            var profile = new CurveArray();
            profile.Append(bottomCurve);
            profile.Append(Line.CreateBound(new XYZ(end.X, end.Y, bottom), new XYZ(end.X, end.Y, top)));
            profile.Append(topCurve);
            profile.Append(Line.CreateBound(new XYZ(start.X, start.Y, top), new XYZ(start.X, start.Y, bottom)));

            return new HostObjectProfileInLayer(frameHost, layer, plane, profile, WithOpenings(frameHost, plane, profile));
        }

        /// <summary>
        /// The outer loop of the wall's exterior face moved onto the plane, running from the bottom corner at start
        /// along the bottom first (as the rectangle of a plain wall); the offsets move the lowest points up, every
        /// other point down and the points at the start or end inwards. Null when the wall shows no exterior face.
        /// </summary>
        private static CurveArray SideFaceOutline(Wall wall, Plane plane, XYZ start, XYZ end, OffsetInfo offsetInfo)
        {
            PlanarFace face = HostObjectUtils.GetSideFaces(wall, ShellLayerType.Exterior)
                .Select(wall.GetGeometryObjectFromReference).OfType<PlanarFace>().FirstOrDefault();
            CurveLoop loop = face?.GetEdgesAsCurveLoops().FirstOrDefault();
            if (loop == null)
            {
                return null;
            }
            XYZ along = new XYZ(end.X - start.X, end.Y - start.Y, 0).Normalize();
            List<XYZ> points = loop.Select(c => c.GetEndPoint(0))
                .Select(p => p - plane.Normal * (p - plane.Origin).DotProduct(plane.Normal)).ToList();
            double minX = points.Min(p => (p - start).DotProduct(along));
            double maxX = points.Max(p => (p - start).DotProduct(along));
            double minZ = points.Min(p => p.Z);
            if (offsetInfo != null)
            {
                points = points.Select(p =>
                {
                    double x = (p - start).DotProduct(along);
                    XYZ moved = p + XYZ.BasisZ * (Math.Abs(p.Z - minZ) < Tolerance ? offsetInfo.BottomOffset : -offsetInfo.TopOffset);
                    if (Math.Abs(x - minX) < Tolerance)
                    {
                        moved += along * offsetInfo.LeftOffset;
                    }
                    else if (Math.Abs(x - maxX) < Tolerance)
                    {
                        moved -= along * offsetInfo.RightOffset;
                    }
                    return moved;
                }).ToList();
            }
            double area = 0;
            for (int i = 0; i < points.Count; i++)
            {
                XYZ a = points[i];
                XYZ b = points[(i + 1) % points.Count];
                area += (a - start).DotProduct(along) * b.Z - (b - start).DotProduct(along) * a.Z;
            }
            if (area < 0)
            {
                points.Reverse();
            }
            int first = points.IndexOf(points.OrderBy(p => Math.Round(p.Z, 6)).ThenBy(p => (p - start).DotProduct(along)).First());
            var profile = new CurveArray();
            for (int i = 0; i < points.Count; i++)
            {
                XYZ a = points[(first + i) % points.Count];
                XYZ b = points[(first + i + 1) % points.Count];
                if (a.DistanceTo(b) > Tolerance)
                {
                    profile.Append(Line.CreateBound(a, b));
                }
            }
            return profile.Size >= 3 ? profile : null;
        }

        /// <summary>
        /// The rectangle of the host's top face moved plumb down onto the plane through the middle of the layer (the
        /// layers counted down from the top face); of its extent when it shows none (the box's corners lie off a
        /// sloped face).
        /// </summary>
        private static HostObjectProfileInLayer GetExtentProfile(FramingHost frameHost, CompoundStructureLayerInfo layer,
            FrameVectorBase fv, BoundingBoxXYZ box)
        {
            PlanarFace top = frameHost.ParentHost == null ? null : HostObjectUtils.GetTopFaces(frameHost.ParentHost)
                .Select(frameHost.ParentHost.GetGeometryObjectFromReference).OfType<PlanarFace>().FirstOrDefault();
            List<XYZ> corners = top?.GetEdgesAsCurveLoops().First().Select(c => c.GetEndPoint(0)).ToList() ?? Corners(box);
            XYZ normal = fv.Normal.Normalize();
            double height = corners.Max(x => x.DotProduct(normal));
            XYZ origin = corners.OrderByDescending(x => x.DotProduct(normal)).First() - normal * (layer?.DistanceFromExternalToCenter ?? 0);
            var plane = new FrameDatumPlane(frameHost, Plane.CreateByNormalAndOrigin(normal, origin));
            if (top != null)
            {
                // The top face's corners moved plumb down onto the plane: a floor's or roof's edges are plumb.
                corners = corners.Select(p => p - XYZ.BasisZ * ((p - origin).DotProduct(normal) / normal.Z)).ToList();
            }
            var rectangle = Rectangle(plane, corners);
            var profile = new CurveArray();
            rectangle.ForEach(profile.Append);
            return new HostObjectProfileInLayer(frameHost, layer, plane, profile, WithOpenings(frameHost, plane, profile));
        }

        /// <summary>
        /// The profile followed by the outline (on the plane) of each opening the host hosts.
        /// </summary>
        private static CurveArray WithOpenings(FramingHost frameHost, FrameDatumPlane plane, CurveArray profile)
        {
            var result = new CurveArray();
            foreach (Curve curve in profile)
            {
                result.Append(curve);
            }
            if (frameHost.ParentHost == null)
            {
                return result;
            }
            var openings = new FilteredElementCollector(frameHost.Document)
                .OfClass(typeof(FamilyInstance))
                .Cast<FamilyInstance>()
                .Where(x => x.Host != null && x.Host.Id.Equals(frameHost.ParentHost.Id));
            foreach (FamilyInstance opening in openings)
            {
                BoundingBoxXYZ box = opening.get_BoundingBox(null);
                if (box != null)
                {
                    Rectangle(plane, Corners(box)).ForEach(result.Append);
                }
            }
            return result;
        }

        /// <summary>
        /// The closed rectangle on the plane spanning the points along the plane's left to right
        /// and bottom to top directions (empty when it has no area).
        /// </summary>
        private static List<Curve> Rectangle(FrameDatumPlane plane, List<XYZ> points)
        {
            XYZ x = plane.LeftToRight.Normalize();
            XYZ y = plane.BottomToTop.Normalize();
            XYZ origin = plane.FramePlane.Origin;
            double minX = points.Min(p => (p - origin).DotProduct(x));
            double maxX = points.Max(p => (p - origin).DotProduct(x));
            double minY = points.Min(p => (p - origin).DotProduct(y));
            double maxY = points.Max(p => (p - origin).DotProduct(y));
            if (maxX - minX < Tolerance || maxY - minY < Tolerance)
            {
                return new List<Curve>();
            }
            XYZ a = origin + x * minX + y * minY;
            XYZ b = origin + x * maxX + y * minY;
            XYZ c = origin + x * maxX + y * maxY;
            XYZ d = origin + x * minX + y * maxY;
            return new List<Curve> { Line.CreateBound(a, b), Line.CreateBound(b, c), Line.CreateBound(c, d), Line.CreateBound(d, a) };
        }

        private static List<XYZ> Corners(BoundingBoxXYZ box)
        {
            var result = new List<XYZ>();
            foreach (double px in new[] { box.Min.X, box.Max.X })
            foreach (double py in new[] { box.Min.Y, box.Max.Y })
            foreach (double pz in new[] { box.Min.Z, box.Max.Z })
            {
                result.Add(box.Transform.OfPoint(new XYZ(px, py, pz)));
            }
            return result;
        }

        private static Curve AtHeight(Curve curve, double height)
        {
            double z = curve.GetEndPoint(0).Z;
            return curve.CreateTransformed(Transform.CreateTranslation(new XYZ(0, 0, height - z)));
        }

        /// <summary>
        /// The curve shortened by the offsets at its start and end (a curve too short keeps its
        /// length).
        /// </summary>
        private static Curve Trim(Curve curve, double startOffset, double endOffset)
        {
            if (Math.Abs(startOffset) < Tolerance && Math.Abs(endOffset) < Tolerance)
            {
                return curve;
            }
            double length = curve.Length;
            if (startOffset + endOffset >= length)
            {
                return curve;
            }
            double start = curve.GetEndParameter(0);
            double end = curve.GetEndParameter(1);
            double perLength = (end - start) / length;
            Curve result = curve.Clone();
            result.MakeBound(start + startOffset * perLength, end - endOffset * perLength);
            return result;
        }
    }
}
