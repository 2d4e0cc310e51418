using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MideLia.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// The view model of the configuration tree window: the nodes of the tree, each with its tabs.
    /// A derived view model adds the nodes for the configuration it edits.
    /// </summary>
    public class TreeWindowVM : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<TreeViewNodeProvider> TreeNodes { get; } =
            new ObservableCollection<TreeViewNodeProvider>();

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
