namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Help keys of the framing windows, passed to ConfigAppDomain.GetHelpUrl as the value used
    /// when no help address is set.
    /// </summary>
    public static class FramingHelpUrlCodes
    {
        /// <summary>
        /// Help key of the sheathing configuration window.
        /// </summary>
        public const string FormSheathingConfiguration = "SheathingConfiguration";
    }
}
