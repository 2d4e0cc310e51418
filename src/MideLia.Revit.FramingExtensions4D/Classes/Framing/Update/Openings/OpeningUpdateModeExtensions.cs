namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings
{
    public static class OpeningUpdateModeExtensions
    {
        /// <summary>
        /// Headers, sills and their frames are updated in every mode but the vertical-only one.
        /// </summary>
        public static bool IsHorizontalUpdateAllowed(this OpeningUpdateMode mode)
        {
            return mode != OpeningUpdateMode.OnlyVerticalElements;
        }

        /// <summary>
        /// Trimmers, kings and cripples are updated in every mode but the horizontal-only one.
        /// </summary>
        public static bool IsVerticalUpdateAllowed(this OpeningUpdateMode mode)
        {
            return mode != OpeningUpdateMode.OnlyHorizontalElements;
        }
    }
}
