// Stands in for the host's API (Autodesk.Revit.DB.BuiltInCategory): only the categories the add-in and the stand-in use.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Lists only a few members, while Revit's enum has hundreds, so an integer id outside this
    /// list maps to no category in this stub.
    /// </summary>
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Windows = -2000014,
        OST_Doors = -2000023,
        OST_Floors = -2000032,
        OST_Roofs = -2000035,
        OST_Ceilings = -2000038,
        OST_GenericModel = -2000151,
        OST_StructuralFoundation = -2001300,
        OST_Grids = -2000220,
        OST_Levels = -2000240,
        OST_Dimensions = -2000260,
        OST_Assemblies = -2000267,
        OST_Parts = -2000269,
        OST_DivisionProfiles = -2000344,
        OST_Views = -2000279,
        OST_TextNotes = -2000300,
        OST_Viewports = -2000510,
        OST_Materials = -2000700,
        OST_FloorOpening = -2000898,
        OST_RoofOpening = -2000899,
        OST_ShaftOpening = -2000996,
        OST_SWallRectOpening = -2000997,
        OST_ElectricalEquipment = -2001040,
        OST_MechanicalEquipment = -2001140,
        OST_StructuralFraming = -2001320,
        OST_SpecialityEquipment = -2001350,
        OST_DetailComponents = -2002000,
        OST_MEPSpaces = -2003600,
        OST_Rebar = -2009000,
        OST_StructConnections = -2009030,
        OST_Coupler = -2009050,
    }
}
