using System.Collections.Generic;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.VM
{
    /// <summary>
    /// A stored Smart Details configuration: its rules, one a page of the configuration window
    /// (tree node and tab).
    /// </summary>
    public class SmartDetailsConfiguration : IXmlConfiguration
    {
        public string GUID { get; set; } = string.Empty;

        public string ConfigurationName { get; set; } = string.Empty;

        public bool IsPedefinedConfig { get; set; }

        public List<SDRule> Rules { get; set; } = new List<SDRule>();

        public override string ToString()
        {
            return ConfigurationName ?? string.Empty;
        }
    }
}
