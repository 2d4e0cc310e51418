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
        /// Empty control; the constructor only loads its XAML.
        /// </summary>
        public Controls()
        {
            InitializeComponent();
        }
    }
}
