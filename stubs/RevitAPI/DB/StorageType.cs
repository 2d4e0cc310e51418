// Stands in for the host's API (Autodesk.Revit.DB.StorageType, ParameterType): how a parameter stores its value.
namespace Autodesk.Revit.DB
{
    public enum StorageType
    {
        None = 0,
        Integer = 1,
        Double = 2,
        String = 3,
        ElementId = 4,
    }

    public enum ParameterType
    {
        Invalid = 0,
        Text = 1,
        Integer = 2,
        Number = 3,
        Length = 4,
        Area = 5,
        Volume = 6,
        Angle = 7,
        YesNo = 10,
        Material = 11,
        FamilyType = 12,
    }
}
