/*
 * Turns a layer configuration into a PartOrSheathingConfiguration by routing on its framing layer
 * type. Sheathing layer types are looked up in the sheathing settings repository, and every other
 * type in the part configuration repository. Each repository is fetched on first need and then
 * cached on this instance, so later calls reuse it. A null layer config yields null.
 */
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM.PartConfiguration;
using MideLia.Revit.FramingExtensions4D.Frame.Layers;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    public class PartOrSheathingConfigurationVirtualRepository : IPartOrSheathingConfigurationVirtualRepository
    {
        /// <summary>
        /// Stays null until the first sheathing lookup.
        /// </summary>
        private SheathingSettingsConfigurationRepository _sheathingConfigRepository;

        private PartConfigurationVmRepository _partConfigRepository;

        public PartOrSheathingConfigurationVirtualRepository()
        {
        }

        public PartOrSheathingConfiguration GetConfiguration(HostObjectLayerConfigVM layerConfig)
        {
            if (layerConfig != null)
            {
                if (FrameLayerTypeUtils.IsSheathing(layerConfig.FramingLayerType))
                {
                    if (_sheathingConfigRepository == null)
                    {
                        _sheathingConfigRepository = SheathingSettingsConfigurationRepository.GetRepository();
                    }
                    var sheathingConfig = _sheathingConfigRepository.GetConfiguration(layerConfig);
                    // The paneling slot is left null, so callers see a sheathing configuration.
                    return new PartOrSheathingConfiguration(sheathingConfig, null, layerConfig.FramingLayerType);
                }
                else
                {
                    if (_partConfigRepository == null)
                    {
                        _partConfigRepository = PartConfigurationVmRepository.GetRepository();
                    }
                    var partConfig = _partConfigRepository.GetConfiguration(layerConfig);
                    // The sheathing slot is left null, so every getter uses the part
                    // configuration.
                    return new PartOrSheathingConfiguration(null, partConfig, layerConfig.FramingLayerType);
                }
            }
            return null;
        }
    }
}
