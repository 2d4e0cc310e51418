/*
 * Code-behind for a WPF user control whose constructor only builds its XAML-defined layout, adding
 * nothing else.
 */
using System.Windows.Controls;

namespace MideLia.CncWood.ExporterConfiguration.CutsNaming
{
    /// <summary>
    /// Interaction logic for CutsNamingView.xaml
    /// </summary>
    public partial class CutsNamingView : UserControl
    {
        public CutsNamingView()
        {
            InitializeComponent();
        }
    }
}
