/*
 * Code-behind for a WPF user control with no logic beyond its constructor loading the markup
 * through InitializeComponent.
 */
using System.Windows.Controls;

namespace MideLia.CncWood.ExporterConfiguration.DetailsExport
{
    /// <summary>
    /// Interaction logic for DetailExportSettingsView.xaml
    /// </summary>
    public partial class DetailExportSettingsView : UserControl
    {
        public DetailExportSettingsView()
        {
            InitializeComponent();
        }
    }
}
