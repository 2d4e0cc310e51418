namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails
{
    /// <summary>
    /// Names the configuration manager of Smart Details stores its files under: the folder
    /// below the product's application data folder that holds the personal configurations.
    /// </summary>
    public static class ConfigManagerSettings
    {
        public const string SmartDetailsConfigurationsFolderName = "SmartDetails";
    }
}
