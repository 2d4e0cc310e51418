using System.Windows;
using System.Windows.Controls;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// Interaction logic for Controls.xaml
    /// </summary>
    public partial class Controls : UserControl
    {
        /// <summary>
        /// The dimension line positioning rule of the Smart Assemblies settings it is given as
        /// DataContext; the dimensioning rule tabs show it.
        /// </summary>
        public Controls()
        {
            InitializeComponent();
        }
    }
}
