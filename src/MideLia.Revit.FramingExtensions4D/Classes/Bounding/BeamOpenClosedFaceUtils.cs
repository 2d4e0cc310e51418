using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// Where a frame member's faces lie across its width, measured from its location line along
    /// its facing orientation: the closed face lies on the facing side, the opened face on the
    /// other side.
    /// </summary>
    public static class BeamOpenClosedFaceUtils
    {
        /// <summary>
        /// Distances from the location line to the closed face (along FacingOrientation) and to
        /// the opened face (against it), read from the member's solid. Without a solid the width b
        /// is split evenly about the location line.
        /// </summary>
        public static void GetFaseSideOffset(FamilyInstance element, out double faceOffsetClosed, out double faceOffsetOpened)
        {
            var origin = LocationUtils.GetLocationCurveCurve(element)?.GetEndPoint(0);
            var facing = element.FacingOrientation?.Normalize();
            var points = origin == null || facing == null ? new List<XYZ>() : GetSolidPoints(element);
            if (points.Count == 0)
            {
                var half = element.GetB() / 2;
                faceOffsetClosed = half;
                faceOffsetOpened = half;
                return;
            }

            var distances = points.Select(p => (p - origin).DotProduct(facing)).ToList();
            faceOffsetClosed = distances.Max();
            faceOffsetOpened = -distances.Min();
        }

        private static List<XYZ> GetSolidPoints(Element element)
        {
            var geometry = element.get_Geometry(new Options());
            if (geometry == null)
            {
                return new List<XYZ>();
            }

            var solids = geometry.OfType<Solid>()
                .Concat(geometry.OfType<GeometryInstance>().SelectMany(x => x.GetInstanceGeometry()?.OfType<Solid>() ?? Enumerable.Empty<Solid>()))
                .Where(s => s != null && s.Volume > 0);
            return solids
                .SelectMany(s => s.Faces.Cast<Face>())
                .SelectMany(f => f.GetEdgesAsCurveLoops())
                .SelectMany(loop => loop)
                .SelectMany(c => new[] { c.GetEndPoint(0), c.GetEndPoint(1) })
                .ToList();
        }
    }
}
