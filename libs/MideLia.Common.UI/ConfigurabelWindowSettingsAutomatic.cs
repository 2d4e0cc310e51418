using System.ComponentModel;
using System.Windows;

namespace MideLia.Common.UI
{
    /// <summary>
    /// Gives a window remembered size and position in one call: the stored settings are put on
    /// it now and written back when it closes.
    /// </summary>
    public static class ConfigurabelWindowSettingsAutomatic
    {
        public static void BindWindowSettingsToFile(Window window, string fileName)
        {
            if (window == null || string.IsNullOrEmpty(fileName))
            {
                return;
            }
            ConfigurableWindowSettings.Get(fileName)?.ApplySettings(window);
            ConfigurableWindowSettings.Remember(window, fileName);
            window.Closing += ConfigurableWindowSettings.formSheathingConfiguration_Closing;
        }
    }
}
