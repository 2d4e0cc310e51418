using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Cuts framing members with each other, whatever frame or host each belongs to.
    /// </summary>
    public static class MultiHostCutBeamsService
    {
        /// <summary>
        /// The cutting element cuts each of the others that it may cut and does not cut yet. True
        /// when at least one cut was added.
        /// </summary>
        public static bool Cut<T>(T cutting, IEnumerable<T> toCut) where T : Element
        {
            if (cutting == null || toCut == null)
            {
                return false;
            }

            bool added = false;
            foreach (T other in toCut.Where(x => x != null && x.Id != cutting.Id))
            {
                try
                {
                    if (SolidSolidCutUtils.CutExistsBetweenElements(cutting, other, out bool _))
                    {
                        continue;
                    }

                    if (!SolidSolidCutUtils.CanElementCutElement(cutting, other, out CutFailureReason _))
                    {
                        continue;
                    }

                    SolidSolidCutUtils.AddCutBetweenSolids(cutting.Document, other, cutting);
                    added = true;
                }
                catch
                {
                    // a pair the host refuses to cut is left as it is
                }
            }

            return added;
        }

        /// <summary>
        /// The beam cuts the structural framing members whose boxes meet its box.
        /// </summary>
        public static bool CutBeamWithAroundBeams(FamilyInstance beam)
        {
            BoundingBoxXYZ box = beam?.get_BoundingBox(null);
            if (box == null)
            {
                return false;
            }

            List<FamilyInstance> around = new FilteredElementCollector(beam.Document)
                .OfCategory(BuiltInCategory.OST_StructuralFraming)
                .OfType<FamilyInstance>()
                .Where(x => x.Id != beam.Id)
                .Where(x =>
                {
                    BoundingBoxXYZ other = x.get_BoundingBox(null);
                    return other != null
                           && other.Min.X <= box.Max.X && other.Max.X >= box.Min.X
                           && other.Min.Y <= box.Max.Y && other.Max.Y >= box.Min.Y
                           && other.Min.Z <= box.Max.Z && other.Max.Z >= box.Min.Z;
                })
                .ToList();

            return Cut(beam, around);
        }
    }
}
