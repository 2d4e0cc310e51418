/*
 * Code-behind for a WPF user control defined wholly by its XAML.
 */
namespace MideLia.CncWood.ExporterConfiguration.ExportSaveLocations
{
    using System.Windows.Controls;

    using MideLia.CncUtils;

    /// <summary>
    /// Interaction logic for ExportPersistanceSelectionView.xaml
    /// </summary>
    public partial class ExportPersistanceSelection : UserControl
    {
        public ExportPersistanceSelection()
        {
            // Loads the XAML markup; skipping it leaves the control empty.
            this.InitializeComponent();
        }
    }
}
