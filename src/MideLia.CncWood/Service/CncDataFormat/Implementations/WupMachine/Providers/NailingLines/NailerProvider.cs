/*
 * Finds the framing members whose bounding boxes touch a sheathing panel's box and turns their
 * straight axes into nailing lines. Both axis ends are projected onto the panel's face plane, the
 * segment is clipped to the panel's box, and pieces of 1 mm or less are dropped. GetNailingCurves
 * uses GetNailers, so both use the same touch test. The member list is read on first access and
 * then kept, so members added to the document afterwards are not seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.ElementExtentions;

namespace MideLia.CncWood.Service.CncDataFormat.Implementations.WupMachine.Providers.NailingLines
{
    /// <summary>
    /// Nailers and nailing lines from the structural framing members of the document. The members
    /// are collected once, on first use, and reused for every panel, so one provider serves a whole
    /// export. Boxes are compared in model coordinates with a tolerance of 1 mm.
    /// </summary>
    public class NailerProvider : INailerProvider
    {
        /// <summary>
        /// Revit lengths are in feet, so 1/304.8 ft is 1 mm.
        /// </summary>
        private const double Tolerance = 1.0 / 304.8;

        private readonly DocumentContainer _docH;
        private List<FamilyInstance> _framingMembers;

        public NailerProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        private List<FamilyInstance> FramingMembers
        {
            get
            {
                if (_framingMembers == null)
                {
                    // Element types are excluded, and any element of the category that is not a
                    // FamilyInstance is dropped.
                    _framingMembers = new FilteredElementCollector(_docH.Doc)
                        .OfCategory(BuiltInCategory.OST_StructuralFraming)
                        .WhereElementIsNotElementType()
                        .OfType<FamilyInstance>()
                        .ToList();
                }

                return _framingMembers;
            }
        }

        public List<Element> GetNailers(BoundingBoxXYZ sheathingBox)
        {
            // A member with no bounding box never touches, because Touches returns false on null.
            return FramingMembers
                .Where(member => Touches(member.get_BoundingBox(null), sheathingBox))
                .Cast<Element>()
                .ToList();
        }

        public List<Curve> GetNailingCurves(Plane sheathingFace, BoundingBoxXYZ sheathingBox)
        {
            var result = new List<Curve>();
            foreach (var nailer in GetNailers(sheathingBox))
            {
                // Members placed by a point or along an arc give no nailing line.
                if (!(nailer.Location is LocationCurve locationCurve) || !(locationCurve.Curve is Line axis))
                {
                    continue;
                }

                var start = Project(axis.GetEndPoint(0), sheathingFace);
                var end = Project(axis.GetEndPoint(1), sheathingFace);
                // A member standing square to the face projects to nearly a point and is dropped
                // by the length check.
                if (Clip(ref start, ref end, sheathingBox) && start.DistanceTo(end) > Tolerance)
                {
                    result.Add(Line.CreateBound(start, end));
                }
            }

            return result;
        }

        private static XYZ Project(XYZ point, Plane plane)
        {
            // Normalising makes the dot product a true distance: a point 2 ft in front of the
            // plane moves back 2 ft along the normal.
            var normal = plane.Normal.Normalize();
            return point - normal * (point - plane.Origin).DotProduct(normal);
        }

        private static bool Touches(BoundingBoxXYZ a, BoundingBoxXYZ b)
        {
            if (a == null || b == null)
            {
                return false;
            }

            // Boxes overlap on every axis, with up to 1 mm of gap allowed.
            return a.Min.X <= b.Max.X + Tolerance && b.Min.X <= a.Max.X + Tolerance
                && a.Min.Y <= b.Max.Y + Tolerance && b.Min.Y <= a.Max.Y + Tolerance
                && a.Min.Z <= b.Max.Z + Tolerance && b.Min.Z <= a.Max.Z + Tolerance;
        }

        /// <summary>
        /// Cuts the segment to the box (widened by the tolerance) along each axis in turn; false
        /// when no part of it lies in the box.
        /// </summary>
        private static bool Clip(ref XYZ start, ref XYZ end, BoundingBoxXYZ box)
        {
            // The kept piece is start + d·t for t between t0 and t1, narrowed by each axis in
            // turn.
            double t0 = 0, t1 = 1;
            var d = end - start;
            var min = new[] { box.Min.X - Tolerance, box.Min.Y - Tolerance, box.Min.Z - Tolerance };
            var max = new[] { box.Max.X + Tolerance, box.Max.Y + Tolerance, box.Max.Z + Tolerance };
            var p = new[] { start.X, start.Y, start.Z };
            var v = new[] { d.X, d.Y, d.Z };
            for (var i = 0; i < 3; i++)
            {
                // A segment parallel to this axis is either wholly inside the slab or wholly
                // outside it.
                if (Math.Abs(v[i]) < 1e-12)
                {
                    if (p[i] < min[i] || p[i] > max[i])
                    {
                        return false;
                    }

                    continue;
                }

                // Example: p = 0, v = 10, min = 2 and max = 5 give a = 0.2 and b = 0.5, so t is
                // narrowed to [0.2, 0.5].
                var a = (min[i] - p[i]) / v[i];
                var b = (max[i] - p[i]) / v[i];
                t0 = Math.Max(t0, Math.Min(a, b));
                t1 = Math.Min(t1, Math.Max(a, b));
                if (t0 > t1)
                {
                    return false;
                }
            }

            // start is overwritten first, so the old start must be kept to compute end.
            var origin = start;
            start = origin + d * t0;
            end = origin + d * t1;
            return true;
        }
    }
}
