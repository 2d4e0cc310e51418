// Stands in for the host's API (Autodesk.Revit.DB.BuiltInParameterGroup): the groups the add-in uses.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameterGroup
    {
        INVALID = -1,
        PG_CONSTRAINTS = -5000000,
        PG_CONSTRUCTION = -5000001,
        PG_MATERIALS = -5000002,
        PG_TEXT = -5000003,
        PG_IDENTITY_DATA = -5000004,
        PG_GEOMETRY = -5000005,
    }
}
