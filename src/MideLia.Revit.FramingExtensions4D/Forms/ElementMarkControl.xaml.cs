/*
 * A WPF user control that lists a MarkConfig's stud mark parameters in a data grid.
 */
using System.Windows.Controls;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;
namespace MideLia.Revit.FramingExtensions4D.Forms;

/// <summary>
/// Interaction logic for ElementMarkControl.xaml
/// </summary>
public partial class ElementMarkControl : UserControl
{
    public ElementMarkControl()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Chains to the parameterless constructor so that InitializeComponent creates dataGrid1 before
    /// its ItemsSource is set.
    /// </summary>
    public ElementMarkControl(MarkConfig markConf) : this()
    {
        this.dataGrid1.ItemsSource = markConf.StudsMarkParameters;
    }

}
