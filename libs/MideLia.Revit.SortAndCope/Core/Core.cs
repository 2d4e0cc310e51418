using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace MideLia.Revit.SortAndCope.Core
{
    /// <summary>What the coping tools treat as a framing member.</summary>
    public static class Core
    {
        /// <summary>True for a structural framing instance placed as a beam or brace.</summary>
        public static bool isBeam(FamilyInstance instance)
        {
            return instance != null
                   && (instance.StructuralType == StructuralType.Beam || instance.StructuralType == StructuralType.Brace);
        }
    }
}
