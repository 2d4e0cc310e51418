using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies
{
    /// <summary>
    /// Lookups the part splitting needs from the document.
    /// </summary>
    public static class PartSplitCalculationUtils
    {
        /// <summary>
        /// The division profile types of the document (the profiles a split line between sheets
        /// can take), ordered by family and type name; none without a document.
        /// </summary>
        public static List<FamilySymbol> GetAvailableDivisionProfiles(Document doc)
        {
            if (doc == null)
            {
                return new List<FamilySymbol>();
            }
            return new FilteredElementCollector(doc)
                .OfClass(typeof(FamilySymbol))
                .OfCategory(BuiltInCategory.OST_DivisionProfiles)
                .Cast<FamilySymbol>()
                .OrderBy(x => x.FamilyName)
                .ThenBy(x => x.Name)
                .ToList();
        }
    }
}
