using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model
{
    /// <summary>
    /// The "Special Layout" group of a part or sheathing configuration; SplitS holds the rules.
    /// </summary>
    public class PartSplitSettings : UiGroupCaption
    {
        public SplitSettings SplitS { get; set; } = new SplitSettings();
    }
}
