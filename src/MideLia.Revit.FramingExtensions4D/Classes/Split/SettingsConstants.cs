/*
 * Holds fixed string values, one per public static field, so other code can refer to the text by
 * field name; most values repeat their field's name exactly.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Split
{
    /// <summary>
    /// These fields are static but neither const nor readonly, so any code can reassign one at run
    /// time, and every later read sees the new text.
    /// </summary>
    public static class SettingsConstants
    {
        public static string PlateNumber = "PlateNumber";

        public static string PlateRowNumber = "PlateRowNumber";

        /// <summary>
        /// The stored text is "TJoinerUID", with one n, so it differs from the field name.
        /// </summary>
        public static string TJoinnerUID = "TJoinerUID";

        public static string SplitBottom = "SplitBottom";

        public static string SplitTop = "SplitTop";

        public static string SplitingStudUID = "SplitingStudUID";

        public static string SplitReasonIsAutoPlateSplitWithFreeDistance = "SplitReasonIsAutoPlateSplitWithFreeDistance";

        public static string AutoPlateSplitWithFreeDistanceSplitPoint = "AutoPlateSplitWithFreeDistanceSplitPoint";

        public static string IsSplitOnSlopedFrameByVerticallElement = "IsSplitOnSlopedFrameByVerticallElement";

        public static string StartSplitInfo = "StartSplitInfo";

        public static string EndSplitInfo = "EndSplitInfo";

        public static string SimpleTSplitEndInfo = "SimpleTSplitEndInfo";

        public static string SimpleTSplitStartInfo = "SimpleTSplitStartInfo";

        public static string StartGapInLayerSplitInfo = "StartGapInLayerSplitInfo";

        public static string EndGapInLayerSplitInfo = "EndGapInLayerSplitInfo";

        public static string SettingsFromTJoinInstance = "SettingsFromTJoinInstance";

        /// <summary>
        /// Holds "DiagonalBracesHeader" rather than the field's own name.
        /// </summary>
        public static string HeaderBracesInfo = "DiagonalBracesHeader";

        public static string IndexOfNoggingsInNoggingManager = "IndexOfNoggingsInNoggingManager";

        public static string NoggingNumber = "NoggingNumber";

        public static string SplitReasonIsTJoinWithGap = "SplitReasonIsTJoinWithGap";

        public static string SplitIsFromLeftWallEnd = "SplitIsFromLeftWallEnd";

        public static string SplitFromFrameEndSettings = "SplitFromFrameEndSettings";

        public static string SplitFromAutoSplitPlateSettings = "SplitFromAutoSplitPlateSettings";

        /// <summary>
        /// This text is a prefix of SplitReasonIsAutoPlateSplitWithFreeDistance, so a prefix or
        /// contains match on it also matches that value.
        /// </summary>
        public static string SplitReasonIsAutoPlateSplit = "SplitReasonIsAutoPlateSplit";
    }
}
