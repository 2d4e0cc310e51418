using MideLia.CommonControls.UI.TreeConfiguration;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// Gives the marking configuration editor its view model and, on OK, writes the edited
    /// configuration into the marking folder of the export configuration's folder.
    /// </summary>
    public class MarkingConfigWindowConfigManager : IGenericConfigManager<MarkingConfigTreeWindowVM>
    {
        private readonly MarkingConfigTreeWindowVM _windowVm;
        private readonly string _configDirectory;

        public MarkingConfigWindowConfigManager(MarkingConfigTreeWindowVM windowVm, string configDirectory)
        {
            _windowVm = windowVm;
            _configDirectory = configDirectory;
        }

        public MarkingConfigTreeWindowVM GetCurentConfigVM()
        {
            return _windowVm;
        }

        /// <summary>
        /// Saves under the configuration's name; a configuration without a name is saved under
        /// its GUID.
        /// </summary>
        public void SaveCurrentConfig()
        {
            var config = _windowVm?.SAS;
            if (config == null)
            {
                return;
            }

            var name = string.IsNullOrWhiteSpace(config.ConfigurationName) ? config.GUID : config.ConfigurationName;
            config.Persist(name, MarkingConfigVM.GetPath(_configDirectory));
        }
    }
}
