using System;
using System.Collections.Generic;
using System.Linq;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// The siding trimmings of a CNC export, one item a trimming kind.
    /// </summary>
    public class SidingTrimmingSettings
    {
        /// <summary>
        /// XmlSerializer adds the items it reads to this list, so it starts empty; CreateDefault
        /// gives one item a kind.
        /// </summary>
        public List<SidingTrimmingConfigItem> ConfigItems { get; set; } = new List<SidingTrimmingConfigItem>();

        /// <summary>
        /// One item (not performed) for every trimming kind.
        /// </summary>
        public static SidingTrimmingSettings CreateDefault()
        {
            var result = new SidingTrimmingSettings();
            foreach (SidingTrimmingType type in Enum.GetValues(typeof(SidingTrimmingType)))
            {
                result.ConfigItems.Add(new SidingTrimmingConfigItem(type));
            }
            return result;
        }

        /// <summary>
        /// The item of the kind, or null when the settings lack it.
        /// </summary>
        public SidingTrimmingConfigItem GetConfig(SidingTrimmingType type)
        {
            return ConfigItems.FirstOrDefault(x => x.TrimmingType == type);
        }
    }
}
