using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;

namespace MideLia.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
    /// <summary>
    /// The references that bound an element along a direction: its two outermost planar faces
    /// facing that way, or, for an element without such faces, the element itself at its location.
    /// </summary>
    public static class ElementReferences
    {
        private static readonly ParallelVectorEqualityComparer Parallel = new ParallelVectorEqualityComparer();

        public static IList<MeasuredReference> Extremes(Element element, XYZ direction, View view)
        {
            var geometry = element.get_Geometry(new Options { ComputeReferences = true, View = view });
            var faces = geometry == null
                ? new List<PlanarFace>()
                : geometry.OfType<Solid>()
                    .SelectMany(s => s.Faces.Cast<Face>())
                    .OfType<PlanarFace>()
                    .Where(f => f.Reference != null && Parallel.Equals(f.FaceNormal, direction))
                    .ToList();

            if (faces.Count > 0)
            {
                var first = faces.OrderBy(f => f.Origin.DotProduct(direction)).First();
                var last = faces.OrderBy(f => f.Origin.DotProduct(direction)).Last();
                var result = new List<MeasuredReference> { new MeasuredReference(first.Reference, first.Origin) };
                if (!ReferenceEquals(first, last))
                {
                    result.Add(new MeasuredReference(last.Reference, last.Origin));
                }
                return result;
            }

            var anchor = Anchor(element);
            return anchor == null
                ? new List<MeasuredReference>()
                : new List<MeasuredReference> { new MeasuredReference(new Reference(element), anchor) };
        }

        /// <summary>
        /// The element's location point, or the middle of its location curve; null without either.
        /// </summary>
        public static XYZ Anchor(Element element)
        {
            if (element.Location is LocationPoint point)
            {
                return point.Point;
            }
            if (element.Location is LocationCurve curve)
            {
                return curve.Curve.Evaluate(0.5, true);
            }

            return null;
        }

        /// <summary>
        /// Middle of the element's bounding box, or its anchor when it has no box.
        /// </summary>
        public static XYZ Center(Element element, View view)
        {
            var box = element.get_BoundingBox(view);
            return box != null ? (box.Min + box.Max) / 2 : Anchor(element);
        }
    }
}
