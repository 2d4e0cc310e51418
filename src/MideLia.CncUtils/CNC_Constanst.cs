/*
 * Gathers the text labels of three CNC-related parameters as public static string fields in one
 * class.
 */
namespace MideLia.CncUtils
{
    public static class CNC_Constanst
    {
        public static string Parameter_CNC_Type = "CNC Type";
        public static string Parameter_CNC_Nailing = "CNC Nailing";
        public static string Parameter_Build_in_Place = "Build in Place";

    }
}
