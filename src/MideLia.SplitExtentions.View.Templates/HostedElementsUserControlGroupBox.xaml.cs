/*
 * WPF user control whose only behaviour is loading its XAML-declared content during construction.
 */
using System.Windows.Controls;

namespace MideLia.SplitExtentions.View.Templates
{
    public partial class HostedElementsUserControlGroupBox : UserControl
    {
        public HostedElementsUserControlGroupBox()
        {
            InitializeComponent();
        }
    }
}
