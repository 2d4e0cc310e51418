using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.CutUtils
{
    /// <summary>Cutting elements' solids with each other and removing such cuts.</summary>
    public static class CutUtils
    {
        /// <summary>
        /// Removes every solid-solid cut between the element and each of the others (whichever
        /// cuts whichever). True when at least one cut was removed.
        /// </summary>
        public static bool UnCutBeamsWithEachOther<T>(T element, IEnumerable<T> others) where T : Element
        {
            if (element == null || others == null)
                return false;
            var removed = false;
            foreach (var other in others.Where(o => o != null && o.Id != element.Id))
            {
                bool firstCutsSecond;
                if (SolidSolidCutUtils.CutExistsBetweenElements(element, other, out firstCutsSecond))
                {
                    SolidSolidCutUtils.RemoveCutBetweenSolids(element.Document, element, other);
                    removed = true;
                }
            }
            return removed;
        }
    }
}
