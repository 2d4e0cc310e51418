using MideLia.Repository.Configuration;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig
{
    /// <summary>
    /// One width range of opening configurations: openings from From (inclusive) to To
    /// (exclusive) wide are framed with the named configuration, preassembled or not. A new range
    /// covers every width and names no configuration (GUID "-1").
    /// </summary>
    public class CobnfigurationFromToItem
    {
        public double From { get; set; }

        public double To { get; set; } = double.MaxValue;

        public ConfigurationNameAndGuid ConfigurationGUID { get; set; } = new ConfigurationNameAndGuid { GUID = "-1" };

        public bool IsPreassembled { get; set; }

        public bool IsOpeningElementPreassembled { get; set; }
    }
}
