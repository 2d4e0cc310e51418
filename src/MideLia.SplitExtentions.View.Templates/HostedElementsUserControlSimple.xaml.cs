/*
 * WPF user control with no code-behind logic; construction just loads the content declared in its
 * XAML markup.
 */
using System.Windows.Controls;

namespace MideLia.SplitExtentions.View.Templates
{
    public partial class HostedElementsUserControlSimple : UserControl
    {
        public HostedElementsUserControlSimple()
        {
            InitializeComponent();
        }
    }
}
