// Stands in for the host's API (Autodesk.Revit.DB.Family, FamilyPlacementType): a loaded family and its types.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Family : Element
    {
        internal Family(Document document, string name, BuiltInCategory category)
            : base(document, BuiltInCategory.INVALID)
        {
            Name = name;
            FamilyCategory = document.Settings.Categories[category];
        }

        /// <summary>The category of the family's types and instances; the family element itself has none.</summary>
        public Category FamilyCategory { get; set; }

        public FamilyPlacementType FamilyPlacementType
        {
            get
            {
                var category = (BuiltInCategory)(FamilyCategory?.Id.IntegerValue ?? -1);
                if (category == BuiltInCategory.OST_Doors || category == BuiltInCategory.OST_Windows)
                {
                    return FamilyPlacementType.OneLevelBasedHosted;
                }
                if (category == BuiltInCategory.OST_StructuralFraming)
                {
                    return FamilyPlacementType.CurveBased;
                }
                if (category == BuiltInCategory.OST_DetailComponents)
                {
                    return FamilyPlacementType.CurveBasedDetail;
                }
                return FamilyPlacementType.OneLevelBased;
            }
        }

        public Structure.StructuralMaterialType StructuralMaterialType { get; set; } = Structure.StructuralMaterialType.Undefined;

        public bool IsInPlace => false;

        public bool IsEditable => true;

        public bool IsUserCreated => true;

        public ISet<ElementId> GetFamilySymbolIds()
        {
            return new HashSet<ElementId>(Document.GetElementsOfType(typeof(FamilySymbol)).Cast<FamilySymbol>()
                .Where(s => s.Family == this).Select(s => s.Id));
        }
    }

    public enum FamilyPlacementType
    {
        OneLevelBased = 0,
        OneLevelBasedHosted = 1,
        TwoLevelsBased = 2,
        ViewBased = 3,
        WorkPlaneBased = 4,
        CurveBased = 5,
        CurveBasedDetail = 6,
        CurveDrivenStructural = 7,
        Adaptive = 8,
        Invalid = 9,
    }
}
