/*
 * Code-behind for a WPF window whose constructor only loads its XAML-defined content, adding no
 * other logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace MideLia.CncWood.ExporterConfiguration.ConfigSelection.View
{
    /// <summary>
    /// Interaction logic for ConfigSelectionMainView.xaml
    /// </summary>
    public partial class ConfigSelectionMainView : Window
    {
        public ConfigSelectionMainView()
        {
            InitializeComponent();
        }
    }
}
