/*
 * Code-behind for a WPF user control whose layout lives wholly in its XAML.
 */
namespace MideLia.CncWood.ExporterConfiguration.OrderFramesBy
{
    using System.Windows;
    using System.Windows.Controls;

    using MideLia.CommonControls.UI.Ordering;

    using ComboBox = System.Windows.Controls.ComboBox;
    using UserControl = System.Windows.Controls.UserControl;

    /// <summary>
    /// Interaction logic for OrderFramesByView.xaml
    /// </summary>
    public partial class OrderFramesByView : UserControl
    {
        public OrderFramesByView()
        {
            // Builds the element tree declared in XAML, which must happen before any named element
            // is used.
            this.InitializeComponent();
        }
    }
}
