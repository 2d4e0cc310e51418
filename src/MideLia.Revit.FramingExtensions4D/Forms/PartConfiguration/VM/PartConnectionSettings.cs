using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.View;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// How the sheets of one layer end at a wall join: PartExtension is the distance the layer's
    /// edge is moved from the join line (positive extends the layer past it, negative keeps it back).
    /// </summary>
    public class PartConnectionSettings : UiGroupCaption
    {
        public double PartExtension { get; set; }
    }
}
