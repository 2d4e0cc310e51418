// Stands in for the host's API (Autodesk.Revit.DB.BuiltInParameter): only the parameters the add-in and the stand-in use.
namespace Autodesk.Revit.DB
{
    public enum BuiltInParameter
    {
        INVALID = -1,
        ALL_MODEL_INSTANCE_COMMENTS = -1010106,
        ALL_MODEL_MARK = -1001203,
        ALL_MODEL_TYPE_NAME = -1002002,
        SYMBOL_FAMILY_NAME_PARAM = -1002001,
        ELEM_FAMILY_AND_TYPE_PARAM = -1002052,
        FUNCTION_PARAM = -1001108,
        LEVEL_ELEV = -1007000,
        FAMILY_LEVEL_PARAM = -1001364,
        INSTANCE_SILL_HEIGHT_PARAM = -1001363,
        INSTANCE_HEAD_HEIGHT_PARAM = -1001362,
        FAMILY_WIDTH_PARAM = -1001015,
        FAMILY_HEIGHT_PARAM = -1001016,
        CURVE_ELEM_LENGTH = -1004005,
        WALL_ATTR_WIDTH_PARAM = -1004004,
        WALL_BASE_CONSTRAINT = -1001107,
        WALL_BASE_OFFSET = -1001105,
        WALL_USER_HEIGHT_PARAM = -1001301,
        WALL_KEY_REF_PARAM = -1001103,
        WALL_TOP_IS_ATTACHED = -1001109,
        START_EXTENSION = -1013427,
        END_EXTENSION = -1013428,
    }
}
