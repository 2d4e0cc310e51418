using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.SortAndCope.ExternalCommands
{
    /// <summary>
    /// Copes framing members along each other, and takes such copings and cuts off again.
    /// </summary>
    public class ExternalCommandCopingAlong
    {
        /// <summary>
        /// Takes off the copings of the member and the solid cuts between it and the members
        /// cutting it: all of them with a clearance of 0, else only those by members whose boxes
        /// meet its box within the clearance. With alsoCutByIt, the cuts the member makes in
        /// others go too.
        /// </summary>
        public static void UnCope(Document doc, FamilyInstance beam, double clearance, bool alsoCutByIt)
        {
            if (doc == null || beam == null)
            {
                return;
            }
            BoundingBoxXYZ box = beam.get_BoundingBox(null);
            foreach (ElementId id in beam.GetCopingIds().ToList())
            {
                if (doc.GetElement(id) is FamilyInstance cutter && IsNear(box, cutter, clearance))
                {
                    beam.RemoveCoping(cutter);
                }
            }
            foreach (ElementId id in SolidSolidCutUtils.GetCuttingSolids(beam).ToList())
            {
                Element cutter = doc.GetElement(id);
                if (cutter != null && IsNear(box, cutter, clearance))
                {
                    SolidSolidCutUtils.RemoveCutBetweenSolids(doc, cutter, beam);
                }
            }
            if (alsoCutByIt)
            {
                foreach (ElementId id in SolidSolidCutUtils.GetSolidsBeingCut(beam).ToList())
                {
                    Element cut = doc.GetElement(id);
                    if (cut != null && IsNear(box, cut, clearance))
                    {
                        SolidSolidCutUtils.RemoveCutBetweenSolids(doc, beam, cut);
                    }
                }
            }
        }

        private static bool IsNear(BoundingBoxXYZ box, Element other, double clearance)
        {
            if (clearance <= 0)
            {
                return true;
            }
            BoundingBoxXYZ b = other.get_BoundingBox(null);
            if (box == null || b == null)
            {
                return false;
            }
            return box.Min.X - clearance <= b.Max.X && b.Min.X <= box.Max.X + clearance
                   && box.Min.Y - clearance <= b.Max.Y && b.Min.Y <= box.Max.Y + clearance
                   && box.Min.Z - clearance <= b.Max.Z && b.Min.Z <= box.Max.Z + clearance;
        }
    }
}
