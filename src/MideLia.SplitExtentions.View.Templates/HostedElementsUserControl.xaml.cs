/*
 * WPF user control with no logic of its own; its constructor only builds the content declared in
 * its XAML.
 */
using System.Windows.Controls;

namespace MideLia.SplitExtentions.View.Templates
{
    public partial class HostedElementsUserControl : UserControl
    {
        public HostedElementsUserControl()
        {
            InitializeComponent();
        }
    }
}
