/*
 * Lists join items in a DataGrid whose row headers show 1-based row numbers.
 */
using System.Windows;
using System.Windows.Controls;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.View.UserControls
{
    public partial class JoinCreation : UserControl
    {
        public JoinCreation()
        {
            InitializeComponent();
        }
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {

            e.Row.Header = (e.Row.GetIndex() + 1).ToString();

            try
            {
                // Every realized row is renumbered after additions or removals; virtualized rows
                // have no container and are numbered when they load.
                for (int i = 0; i < dg.Items.Count; ++i)
                {
                    DataGridRow dr = (DataGridRow) dg.ItemContainerGenerator.ContainerFromIndex(i);
                    if (dr != null) { dr.Header = (dr.GetIndex() + 1).ToString(); }
                }
            }
            
            catch { }
        }

        private void Dg_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
    }
}
