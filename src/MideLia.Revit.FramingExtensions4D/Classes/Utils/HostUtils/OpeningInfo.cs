namespace MideLia.Revit.FramingExtensions4D.Classes.Utils.HostUtils
{
    /// <summary>
    /// Opening helpers of the host utilities. StudInfo imports this class and its nested
    /// WallOpeningInfo with `using static` lines; no member of them is called yet, so they hold none.
    /// </summary>
    public static class OpeningInfo
    {
        /// <summary>
        /// Opening helpers for walls (see <see cref="OpeningInfo"/>).
        /// </summary>
        public static class WallOpeningInfo
        {
        }
    }
}
