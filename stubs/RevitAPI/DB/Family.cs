// Stands in for the host's API (Autodesk.Revit.DB.Family): a loaded family and its types.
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

        public Structure.StructuralMaterialType StructuralMaterialType { get; set; } = Structure.StructuralMaterialType.Undefined;
    }
}
