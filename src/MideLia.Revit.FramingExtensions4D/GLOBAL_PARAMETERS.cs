using System.IO;
using Autodesk.Revit.DB;
using MideLia.Utilities.AppDomainUtils;

namespace MideLia.Revit.FramingExtensions4D
{
    /// <summary>
    /// Names of the framing family parameters and of the frame settings the add-in writes, the
    /// unit system of the configurations, and where the configuration files are kept.
    /// </summary>
    public static class GLOBAL_PARAMETERS
    {
        // Framing family instance parameters.
        public const string ANALYTICAL_START = "#Analytical_Start";
        public const string ANALYTICAL_END = "#Analytical_End";
        public const string BEAM_LENGTHEN_START = "#Lengthen_Start";
        public const string BEAM_LENGTHEN_END = "#Lengthen_End";
        public const string BRACE_INSERT_LEFT = "#Brace_Insert_Left";
        public const string BRACE_INSERT_RIGHT = "#Brace_Insert_Right";
        public const string BRACE_SIDE_OFFSET = "#Brace_Side_Offset";
        public const string BRACE_SLOPE_ANGLE_START = "#Brace_Slope_Angle_Start";
        public const string BRACE_SLOPE_ANGLE_END = "#Brace_Slope_Angle_End";
        public const string LEFT_SIDE = "#Left_Side";
        public const string RIGHT_SIDE = "#Right_Side";
        public const string SLOPE_START = "#Slope_Start";
        public const string SLOPE_END = "#Slope_End";
        public const string SLOPE_START_T = "#Slope_Start_T";
        public const string SLOPE_END_T = "#Slope_End_T";
        public const string SLOPE_ANGLE_START_ON_Z_Plane = "#Slope_Angle_Start_On_Z_Plane";
        public const string SLOPE_ANGLE_END_ON_Z_PLANE = "#Slope_Angle_End_On_Z_Plane";
        public const string ROOF_SLOPE = "#Roof_Slope";
        public const string ROOF_SLOPE2 = "#Roof_Slope_2";
        public const string START_V = "#Start_V";
        public const string END_V = "#End_V";
        public const string V_JOIN_ANGLE_START = "#V_Join_Angle_Start";
        public const string V_JOIN_ANGLE_END = "#V_Join_Angle_End";
        public const string V_JOIN_POSITION = "#V_Join_Position";
        public const string SIDING_NUMBER = "#Siding_Number";
        public const string SIDING_FROM_END = "#Siding_From_End";
        public const string TOP_BOTTOM_PLATE = "#Top_Bottom_Plate";
        public const string IsHeader = "#Is_Header";
        public const string IsSill = "#Is_Sill";
        public const string IsTopSupportHeader = "#Is_Top_Support_Header";
        public const string External = "#External";
        public const string PlacementIsFromStart = "#Placement_Is_From_Start";
        public const string PlacementIsFromEnd = "#Placement_Is_From_End";
        public const string Internal = "#Internal";

        // Segment setting keys.
        public const string FM_START = "FmStart";
        public const string FM_END = "FmEnd";
        public const string IsSplittingElementOnSlopedFrameSplitVertically = "IsSplittingElementOnSlopedFrameSplitVertically";
        public const string IsSplittingElementOnSlopedFrameSplitVerticallyStart = "IsSplittingElementOnSlopedFrameSplitVerticallyStart";
        public const string IsSplittingElementOnSlopedFrameSplitVerticallyEnd = "IsSplittingElementOnSlopedFrameSplitVerticallyEnd";
        public const string IsSplittingElementDoNotSetFalanges = "IsSplittingElementDoNotSetFalanges";

        // Temporary tags of frame segments while a frame is built.
        public const string TMP_KING_TAG = "TMP_KING";
        public const string TMP_TRIMMER_TAG = "TMP_TRIMMER";
        public const string TMP_TOP_TRIMMER_TAG = "TMP_TOP_TRIMMER";
        public const string TMP_BOTTOM_TRIMMER_TAG = "TMP_BOTTOM_TRIMMER";
        public const string TMP_TOP_CRIPPLE_TAG = "TMP_TOP_CRIPPLE";
        public const string TMP_BOTTOM_CRIPPLE_TAG = "TMP_BOTTOM_CRIPPLE";
        public const string TMP_TJOIN_TAG = "TMP_TJOIN";
        public const string TMP_SIDE_TAG = "TMP_SIDE";
        public const string SlopedHeaderSill = "SlopedHeaderSill";

        /// <summary>
        /// Help key of the company settings window.
        /// </summary>
        public const string COMPANY_HELP_SETTINGS_VM = "CompanySettings";

        private const string DimensioningConfigFolder = "Dimensioning";
        private const string SplitPartsConfigFolder = "Split Parts Configurations";
        private const string SplitSheathingPartsConfigFolder = "Split Sheathing Configurations";

        /// <summary>
        /// Unit system of the project; the configurations are kept apart per unit system.
        /// </summary>
        public static DisplayUnit DUT = DisplayUnit.METRIC;

        public static bool IsFramingTool = true;
        public static bool IsTruss = false;
        public static bool IsWallPlus = false;

        /// <summary>
        /// "Imperial" or "Metric", after the project's unit system.
        /// </summary>
        public static string CONF_PREFIX => DUT == DisplayUnit.IMPERIAL ? "Imperial" : "Metric";

        public static string GetBeamLenghthenStartParameterName()
        {
            return BEAM_LENGTHEN_START;
        }

        public static string GetBeamLenghthenEndParameterName()
        {
            return BEAM_LENGTHEN_END;
        }

        /// <summary>
        /// Folder of the Smart Dimensions configurations of the current unit system.
        /// </summary>
        public static string GetDimensioningConfigPath()
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder(Path.Combine(CONF_PREFIX, DimensioningConfigFolder));
        }

        /// <summary>
        /// Folder of the part split configurations of the current unit system, one XML file a
        /// configuration.
        /// </summary>
        public static string GetSplitPartsConfigPath()
        {
            return Path.Combine(ApplicationData.GetFolderInApplicationDataAndToolFolder(CONF_PREFIX), SplitPartsConfigFolder);
        }

        /// <summary>
        /// Folder of the sheathing split configurations of the current unit system, one XML file a
        /// configuration.
        /// </summary>
        public static string GetSplitSheathingPartsConfigPath()
        {
            return Path.Combine(ApplicationData.GetFolderInApplicationDataAndToolFolder(CONF_PREFIX), SplitSheathingPartsConfigFolder);
        }
    }
}
