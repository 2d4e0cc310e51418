namespace MideLia.Utilities.Properties
{
    /// <summary>
    /// Default folder names of the per-user data folders. ApplicationData reads them when no value
    /// was set in the AppDomain through ConfigAppDomain.
    /// </summary>
    public static class Resources
    {
        /// <summary>
        /// Product folder directly under the roaming application data folder.
        /// </summary>
        public static string ApplicationData_ProductC9
        {
            get { return "MideLia"; }
        }

        /// <summary>
        /// Sub-product folder below the product folder.
        /// </summary>
        public static string ApplicationData_SubProductC9
        {
            get { return "FramingExtensions"; }
        }
    }
}
