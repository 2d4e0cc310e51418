using System.Windows;
using System.Windows.Controls;
using MideLia.CncWood.WpfHelpers;

namespace MideLia.CncWood.ExporterConfiguration.ExportConfigurationPersistance
{
    /// <summary>
    /// The strip at the top of the export configuration window: the saved configurations to
    /// choose from and a name to save the shown configuration as a new one. ExportConfigManager
    /// fills it and handles its events; the chosen configuration is shown by ParentWindow.
    /// </summary>
    public class ExportConfigPersistanceControl : UserControl
    {
        public ExportConfigPersistanceControl()
        {
            ConfigsComboBox = new ComboBox { MinWidth = 250, Margin = new Thickness(3) };
            NewNameTextBox = new TextBox { MinWidth = 150, Margin = new Thickness(3) };
            SaveAsButton = new Button { Content = "Save as", MinWidth = 75, Margin = new Thickness(3) };

            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(ConfigsComboBox);
            panel.Children.Add(NewNameTextBox);
            panel.Children.Add(SaveAsButton);
            Content = panel;
        }

        public IRebindDataWindow<ExportConfiguration> ParentWindow { get; set; }

        public ComboBox ConfigsComboBox { get; }

        public TextBox NewNameTextBox { get; }

        public Button SaveAsButton { get; }
    }
}
