using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// The configurations used for openings by width: each range names a configuration for the
    /// widths from-to.
    /// </summary>
    public class ConfigurationRanges
    {
        public ConfigurationRanges()
        {
        }

        /// <summary>
        /// With addDefaultRange the ranges start with one range covering every width.
        /// </summary>
        public ConfigurationRanges(bool addDefaultRange)
        {
            if (addDefaultRange)
            {
                Ranges.Add(new CobnfigurationFromToItem());
            }
        }

        public ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem> Ranges { get; set; } =
            new ObservableCollectionWithItemChangeEvent<CobnfigurationFromToItem>();
    }
}
