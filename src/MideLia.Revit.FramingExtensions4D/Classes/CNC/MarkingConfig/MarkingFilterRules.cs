using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using MideLia.Common.Filtering.Model;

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

        /// <summary>
        /// The filters as the editor's filter rows hold them.
        /// </summary>
        public static MarkingFilterRules FromEditor(FilteringBy3ViewModel<Element, Parameter, object> filtering)
        {
            var result = new MarkingFilterRules();
            result.Filters.AddRange(new[] { filtering.Filter1, filtering.Filter2, filtering.Filter3 }.Select(x => new PersistedFilterConfig
            {
                FilterName = x.SelectedFilter?.Name ?? string.Empty,
                Value = x.Value ?? string.Empty,
                BooleanOperation = x.BooleanOperation
            }));
            return result;
        }
    }
}
