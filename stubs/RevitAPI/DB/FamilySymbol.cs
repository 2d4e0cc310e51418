// Stands in for the host's API (Autodesk.Revit.DB.FamilySymbol): a type of a loaded family.
namespace Autodesk.Revit.DB
{
    public class FamilySymbol : ElementType
    {
        internal FamilySymbol(Family family, string name)
            : base(family.Document, BuiltInCategory.INVALID, name)
        {
            Family = family;
            AddParameter(BuiltInParameter.FAMILY_WIDTH_PARAM, "Width", ParameterType.Length, 0.0, BuiltInParameterGroup.PG_GEOMETRY);
            AddParameter(BuiltInParameter.FAMILY_HEIGHT_PARAM, "Height", ParameterType.Length, 0.0, BuiltInParameterGroup.PG_GEOMETRY);
        }

        public Family Family { get; }

        public override Category Category => Family.FamilyCategory;

        public override string FamilyName => Family.Name;

        public bool IsActive { get; private set; }

        public void Activate()
        {
            // Only sets the flag; the host's Activate changes the document, so it needs an open
            // transaction.
            IsActive = true;
        }

        internal override ElementType CreateCopy(string name)
        {
            return new FamilySymbol(Family, name);
        }
    }
}
