// Stands in for the host's API (Autodesk.Revit.DB.Structure.StructuralType, StructuralMaterialType,
// StructuralInstanceUsage, ZJustification).
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
        NonStructural = 0,
        Beam = 1,
        Brace = 2,
        Column = 3,
        Footing = 4,
        UnknownFraming = 5,
    }

    public enum StructuralMaterialType
    {
        Undefined = 0,
        Steel = 1,
        Concrete = 2,
        Wood = 3,
        Other = 4,
        PrecastConcrete = 5,
        Generic = 6,
        Aluminum = 7,
    }

    public enum StructuralInstanceUsage
    {
        Undefined = -1,
        Wall = 0,
        Column = 1,
        Girder = 2,
        Joist = 3,
        Purlin = 4,
        Brace = 5,
        HorizontalBracing = 6,
        KickerBracing = 7,
        Other = 8,
        TrussChord = 9,
        TrussWeb = 10,
        Automatic = 11,
    }

    public enum ZJustification
    {
        Top = 0,
        Center = 1,
        Origin = 2,
        Bottom = 3,
    }
}
