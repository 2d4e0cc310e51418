using System.Collections.Generic;
using System.Linq;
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

        /// <summary>
        /// The rule of the window's page (tree node and tab), or null when the configuration holds
        /// none for it.
        /// </summary>
        public SDRule GetRule(int treeNodeIndex, int tabIndex)
        {
            return Rules.FirstOrDefault(x => x.SelectedTreeNodeIndex == treeNodeIndex && x.SelectedTabIndex == tabIndex);
        }

        public override string ToString()
        {
            return ConfigurationName ?? string.Empty;
        }
    }
}
