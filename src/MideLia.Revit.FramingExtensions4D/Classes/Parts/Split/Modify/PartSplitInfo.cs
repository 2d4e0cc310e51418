/*
 * Record persisted on a split part: the applied configuration's name and GUID plus the full
 * configuration used, both null until set.
 */
using MideLia.Repository.Configuration;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    public class PartSplitInfo
    {
        public PartSplitInfo() { }

        public ConfigurationNameAndGuid AppliedSplitConfiguration { get; set; } = null;
        public PartOrSheathingConfiguration Configuration { get; set; } = null;
    }
}
