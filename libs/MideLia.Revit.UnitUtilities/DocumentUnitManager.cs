using Autodesk.Revit.DB;

namespace MideLia.Revit.UnitUtilities
{
    /// <summary>Answers questions about the unit system a document displays.</summary>
    public static class DocumentUnitManager
    {
        /// <summary>True when the document shows imperial units (feet and inches).</summary>
        public static bool PropertyUnitsIsImperial(Document doc)
        {
            if (doc == null)
                return false;
            return doc.DisplayUnitSystem == DisplayUnit.IMPERIAL;
        }
    }
}
