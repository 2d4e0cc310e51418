using MideLia.Common.Filtering.Interfaces;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// One element filter as a marking configuration keeps it: the name of the chosen filter (the
    /// IFilterBy Name, e.g. a parameter name), the value compared with, and how the filter is
    /// combined with the one before it ("And" or "Or"). An empty FilterName is an unused filter.
    /// </summary>
    public class PersistedFilterConfig : IPersistedFilterWithBooleanOperation
    {
        public string FilterName { get; set; } = "";

        public string Value { get; set; } = "";

        public string BooleanOperation { get; set; } = "And";
    }
}
