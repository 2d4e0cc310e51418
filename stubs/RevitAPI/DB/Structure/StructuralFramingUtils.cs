// Stands in for the host's API (Autodesk.Revit.DB.Structure.StructuralFramingUtils): whether a framing member may join
// other members at each end.
namespace Autodesk.Revit.DB.Structure
{
    public static class StructuralFramingUtils
    {
        private const string Disallowed = "disallowjoin";

        public static bool IsJoinAllowedAtEnd(FamilyInstance familyInstance, int end)
        {
            Check(familyInstance, end);
            return !familyInstance.Document.HasRelation(Disallowed, familyInstance.Id, new ElementId(end));
        }

        public static void DisallowJoinAtEnd(FamilyInstance familyInstance, int end)
        {
            Check(familyInstance, end);
            familyInstance.Document.AddRelation(Disallowed, familyInstance.Id, new ElementId(end));
        }

        public static void AllowJoinAtEnd(FamilyInstance familyInstance, int end)
        {
            Check(familyInstance, end);
            familyInstance.Document.RemoveRelation(Disallowed, familyInstance.Id, new ElementId(end));
        }

        private static void Check(FamilyInstance familyInstance, int end)
        {
            if (!(familyInstance?.Location is LocationCurve))
            {
                throw new Exceptions.ArgumentException("The instance is not a curve-driven framing member.");
            }
            if (end != 0 && end != 1)
            {
                throw new Exceptions.ArgumentOutOfRangeException(nameof(end));
            }
        }
    }
}
