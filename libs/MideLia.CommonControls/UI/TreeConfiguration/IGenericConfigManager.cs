namespace MideLia.CommonControls.UI.TreeConfiguration
{
    /// <summary>
    /// What the configuration window's shower needs of its configuration manager.
    /// </summary>
    public interface IGenericConfigManager<out TWindowVM>
    {
        /// <summary>
        /// The view model of the configuration chosen now.
        /// </summary>
        TWindowVM GetCurentConfigVM();

        /// <summary>
        /// Saves the configuration chosen now.
        /// </summary>
        void SaveCurrentConfig();
    }
}
