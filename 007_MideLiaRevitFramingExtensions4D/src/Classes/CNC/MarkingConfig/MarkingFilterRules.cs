using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// The three element filters of a marking configuration (the editor's Filter1..Filter3, by
    /// index). The parameterless constructor leaves the list empty, because XmlSerializer adds the
    /// filters it reads to it; CreateDefault gives the three unused filters of a new
    /// configuration.
    /// </summary>
    public class MarkingFilterRules
    {
        public List<PersistedFilterConfig> Filters { get; set; } = new List<PersistedFilterConfig>();

        public static MarkingFilterRules CreateDefault()
        {
            var result = new MarkingFilterRules();
            for (var i = 0; i < 3; i++)
            {
                result.Filters.Add(new PersistedFilterConfig());
            }
            return result;
        }
    }
}
