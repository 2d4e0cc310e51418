/*
 * Supplies one fixed part or sheathing configuration for every layer it is asked about, so a split
 * that reads settings through the repository interface gets the same settings for every layer.
 */
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Modify
{
    public class DummyPartOrSheathingRepository : IPartOrSheathingConfigurationVirtualRepository
    {
        private readonly PartOrSheathingConfiguration _constantConfig;

        public DummyPartOrSheathingRepository(PartOrSheathingConfiguration constantConfig)
        {
            _constantConfig = constantConfig;
        }

        public PartOrSheathingConfiguration GetConfiguration(Frame.Layers.HostObjectLayerConfigVM layerConfig)
        {
            return _constantConfig;
        }
    }
}
