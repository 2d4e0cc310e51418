namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// Which opening configuration is used for which opening width, kept apart for bearing and
    /// non-bearing walls.
    /// </summary>
    public class OpeningConfigurationRanges
    {
        public ConfigurationRanges BearingWalls { get; set; } = new ConfigurationRanges(true);

        public ConfigurationRanges NonBearingWalls { get; set; } = new ConfigurationRanges(true);
    }
}
