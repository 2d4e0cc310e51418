using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.CreateElementUtils
{
    /// <summary>Placing family instances straight from the document.</summary>
    public static class FamilyInstanceCreationUtils
    {
        /// <summary>
        /// A line-based detail or annotation instance of the type along the line, owned by the view.
        /// </summary>
        public static FamilyInstance NewFamilyInstance(this Document doc, Line line, FamilySymbol symbol, View view)
        {
            return doc.Create.NewFamilyInstance(line, symbol, view);
        }
    }
}
