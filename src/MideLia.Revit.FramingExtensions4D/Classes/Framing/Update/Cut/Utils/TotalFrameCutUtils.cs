using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Geometry;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.SortAndCope.Utilities;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Cut.Utils
{
    /// <summary>
    /// Copes (steel) or cuts (wood) a frame's members against the members they run into.
    /// </summary>
    public static class TotalFrameCutUtils
    {
        private const double Tolerance = 1e-6;

        /// <summary>
        /// Each of the beams is coped by (or, cutting beams, cut by) the given intersecting
        /// members whose boxes meet it within the coping distance.
        /// </summary>
        public static void CopeIntersectingBeams_OnlySpecifiedIntersecting(Document doc, List<FamilyInstance> beams,
            List<FamilyInstance> intersecting, double copingDistance, bool cutBeams, bool isSteel)
        {
            foreach (FamilyInstance beam in beams.Where(x => x != null && x.IsValidObject))
            {
                List<FamilyInstance> others = intersecting.Where(x => x != null && x.Id != beam.Id).ToList();
                NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, beam, isSteel || !cutBeams, copingDistance, ref others, true);
            }
        }

        /// <summary>
        /// Copes one member against the frame's members (or, unless asked to stay in the frame,
        /// every framing member of the document): members listed to exclude, the member itself and,
        /// when asked, members running parallel to it are left out; with onlyEnds only members
        /// within the end search distance of its ends count, with onlyBeamsInBBox only members
        /// whose boxes meet its box (those met only at its ends dropped when asked). With
        /// inverseEndCutting the member cuts the others instead. useCut false copes rather than
        /// cuts.
        /// </summary>
        public static void CopeNew(TotalFrame frame, bool cutOnlyWithSameFrameBeams, Document doc, FamilyInstance beamForCope,
            double copingDistance, double endSearchDistance, bool useCut, List<FamilyInstance> allFrameBeams, bool onlyEnds,
            bool onlyBeamsInBBox, List<FamilyInstance> openingElements, List<FamilyInstance> beamsForCope, bool filterOutColinear,
            bool cutPassedElementWithBbox, List<FamilyInstance> beamsToExclude, bool boundingBoxOnlyFromPassedAllBeams,
            bool inverseEndCutting, bool isSteel, bool removeFromBoundingBoxBeamsIntersectingAtEnds)
        {
            Curve curve = beamForCope?.GetLocationCurveCurve();
            if (curve == null)
            {
                return;
            }
            IEnumerable<FamilyInstance> candidates = cutOnlyWithSameFrameBeams || boundingBoxOnlyFromPassedAllBeams
                ? allFrameBeams ?? new List<FamilyInstance>()
                : new FilteredElementCollector(doc).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                    .Where(x => x.StructuralType != Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
            var excluded = new HashSet<ElementId>((beamsToExclude ?? new List<FamilyInstance>()).Where(x => x != null).Select(x => x.Id));
            if (openingElements != null)
            {
                excluded.UnionWith(openingElements.Where(x => x != null).Select(x => x.Id));
            }
            if (!cutPassedElementWithBbox && beamsForCope != null)
            {
                // Members coped in the same pass do not cope each other.
                excluded.UnionWith(beamsForCope.Where(x => x != null && x.Id != beamForCope.Id).Select(x => x.Id));
            }
            XYZ direction = (curve.GetEndPoint(1) - curve.GetEndPoint(0)).Normalize();
            BoundingBoxXYZ box = beamForCope.get_BoundingBox(null);

            List<FamilyInstance> others = candidates.Where(x => x != null && x.IsValidObject && x.Id != beamForCope.Id && !excluded.Contains(x.Id))
                .Where(x =>
                {
                    Curve other = x.GetLocationCurveCurve();
                    if (other == null)
                    {
                        return false;
                    }
                    if (filterOutColinear)
                    {
                        XYZ otherDirection = (other.GetEndPoint(1) - other.GetEndPoint(0)).Normalize();
                        if (otherDirection.CrossProduct(direction).GetLength() < Tolerance)
                        {
                            return false;
                        }
                    }
                    if (onlyEnds && !IsNearEnd(curve, other, endSearchDistance + copingDistance))
                    {
                        return false;
                    }
                    if (onlyBeamsInBBox)
                    {
                        if (!BoxesMeet(box, x.get_BoundingBox(null), copingDistance))
                        {
                            return false;
                        }
                        if (removeFromBoundingBoxBeamsIntersectingAtEnds && IsNearEnd(curve, other, copingDistance + Tolerance))
                        {
                            return false;
                        }
                    }
                    return true;
                }).ToList();
            NewCopingUtilities.MakeCoping4SelectedAutomatic(doc, beamForCope, isSteel || !useCut, copingDistance, ref others,
                true, inverseEndCutting, true);
        }

        private static bool IsNearEnd(Curve curve, Curve other, double distance)
        {
            return other.Distance(curve.GetEndPoint(0)) <= distance || other.Distance(curve.GetEndPoint(1)) <= distance;
        }

        private static bool BoxesMeet(BoundingBoxXYZ a, BoundingBoxXYZ b, double clearance)
        {
            if (a == null || b == null)
            {
                return false;
            }
            return a.Min.X - clearance <= b.Max.X && b.Min.X <= a.Max.X + clearance
                   && a.Min.Y - clearance <= b.Max.Y && b.Min.Y <= a.Max.Y + clearance
                   && a.Min.Z - clearance <= b.Max.Z && b.Min.Z <= a.Max.Z + clearance;
        }
    }
}
