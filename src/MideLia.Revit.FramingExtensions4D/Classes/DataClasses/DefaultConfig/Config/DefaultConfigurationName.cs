namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    /// <summary>
    /// The framing configuration chosen as default (named in the default info of the framing
    /// configurations folder), used where a frame holds no framing defaults of its own.
    /// </summary>
    public static class DefaultConfigurationName
    {
        /// <summary>
        /// The default framing configuration; empty framing defaults when none is named, the named
        /// one is missing or the folder cannot be read.
        /// </summary>
        public static DefaultFrameInfo GetCurrentConfig()
        {
            try
            {
                var config = WallPlusConfigRepository.GetCachedConfigurationsRepository(true).GetDefaultConfig()?.Item;
                if (config != null)
                {
                    FrameConfigurationInfo.ReInitMaterialClass(config);
                    return config;
                }
            }
            catch
            {
                // An unreadable folder leaves the empty defaults below.
            }
            return new DefaultFrameInfo();
        }
    }
}
