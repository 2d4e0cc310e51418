using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.SortAndCope.Utilities
{
    /// <summary>Coping a member against the members it runs into.</summary>
    public static class NewCopingUtilities
    {
        /// <summary>
        /// Copes the selected member against each member of the list whose box meets the selected
        /// member's box grown by clearance (every member of the list when onlyIntersecting is
        /// false). Steel members get a coping (the selected member is coped by the other); other
        /// members get a solid cut where the other member cuts the selected one. With
        /// copeOthersBySelected the roles are swapped. With removeExisting an existing cut the
        /// other way round is removed first. Members deleted meanwhile are dropped from the
        /// list. Returns how many copings were made.
        /// </summary>
        public static int MakeCoping4SelectedAutomatic(Document doc, FamilyInstance selected, bool isSteel, double clearance,
            ref List<FamilyInstance> others, bool onlyIntersecting, bool copeOthersBySelected = false,
            bool removeExisting = false, bool regenerate = false)
        {
            if (doc == null || selected == null || others == null)
                return 0;
            var coped = new List<FamilyInstance>();
            var selectedBox = selected.get_BoundingBox(null);
            foreach (var other in others.Where(o => o != null && o.Id != selected.Id))
            {
                if (onlyIntersecting && !BoxesMeet(selectedBox, other.get_BoundingBox(null), clearance))
                    continue;
                var cutElement = copeOthersBySelected ? other : selected;
                var cuttingElement = copeOthersBySelected ? selected : other;
                if (isSteel)
                {
                    if (cutElement.AddCoping(cuttingElement))
                        coped.Add(other);
                    continue;
                }
                bool firstCutsSecond;
                if (SolidSolidCutUtils.CutExistsBetweenElements(cuttingElement, cutElement, out firstCutsSecond))
                {
                    if (firstCutsSecond)
                    {
                        coped.Add(other);
                        continue;
                    }
                    if (!removeExisting)
                        continue;
                    SolidSolidCutUtils.RemoveCutBetweenSolids(doc, cuttingElement, cutElement);
                }
                CutFailureReason reason;
                if (SolidSolidCutUtils.CanElementCutElement(cuttingElement, cutElement, out reason))
                {
                    SolidSolidCutUtils.AddCutBetweenSolids(doc, cutElement, cuttingElement);
                    coped.Add(other);
                }
            }
            others = others.Where(o => o != null && o.IsValidObject).ToList();
            if (regenerate && coped.Count > 0)
                doc.Regenerate();
            return coped.Count;
        }

        private static bool BoxesMeet(BoundingBoxXYZ a, BoundingBoxXYZ b, double clearance)
        {
            if (a == null || b == null)
                return false;
            return a.Min.X - clearance <= b.Max.X && b.Min.X <= a.Max.X + clearance
                   && a.Min.Y - clearance <= b.Max.Y && b.Min.Y <= a.Max.Y + clearance
                   && a.Min.Z - clearance <= b.Max.Z && b.Min.Z <= a.Max.Z + clearance;
        }
    }
}
