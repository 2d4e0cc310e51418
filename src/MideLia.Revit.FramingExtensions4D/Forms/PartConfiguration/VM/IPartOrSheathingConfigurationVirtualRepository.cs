using MideLia.Revit.FramingExtensions4D.Frame.Layers;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// Gives the part or sheathing configuration the split uses for a frame layer.
    /// </summary>
    public interface IPartOrSheathingConfigurationVirtualRepository
    {
        PartOrSheathingConfiguration GetConfiguration(HostObjectLayerConfigVM layerConfig);
    }
}
