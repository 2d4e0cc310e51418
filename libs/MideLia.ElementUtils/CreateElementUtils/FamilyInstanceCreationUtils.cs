using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.CreateElementUtils
{
    /// <summary>Placing family instances straight from the document.</summary>
    public static class FamilyInstanceCreationUtils
    {
        /// <summary>
        /// A line-based view-specific instance (detail item, annotation) of the symbol along the
        /// line in the view; the symbol is activated first when it is not.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(this Document doc, Line line, FamilySymbol symbol, View view)
        {
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            return doc.Create.NewFamilyInstance(line, symbol, view);
        }
    }
}
