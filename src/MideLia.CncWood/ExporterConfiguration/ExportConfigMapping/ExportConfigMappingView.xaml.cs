/*
 * Hosts an ExportConfigMappingViewModel as a dialog window. It binds the view model, calls its
 * ViewLoaded on the first load, and turns the view model's Close event into the DialogResult
 * before closing. Each handler unsubscribes itself, so each runs once.
 */
using MideLia.Revit.WPFStyles.Base;
using System.Windows;

namespace MideLia.CncWood.ExporterConfiguration.ExportConfigMapping
{
    /// <summary>
    /// Interaction logic for ExportConfigMappingView.xaml
    /// </summary>
    public partial class ExportConfigMappingView : Window
    {
        public ExportConfigMappingView(ExportConfigMappingViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            Loaded += MainView_Loaded;
            vm.Close += CloseView;
        }

        private void MainView_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as ViewModelBase)?.ViewLoaded();
            Loaded -= MainView_Loaded;
        }

        void CloseView(bool b)
        {
            // In WPF, assigning DialogResult is only valid on a window shown with ShowDialog; on a
            // modeless window it throws.
            DialogResult = b;
            ((ExportConfigMappingViewModel)DataContext).Close -= CloseView;
            Close();
        }
    }
}
