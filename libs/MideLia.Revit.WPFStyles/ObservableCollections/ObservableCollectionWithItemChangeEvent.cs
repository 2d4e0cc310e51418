using System.ComponentModel;

namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// An observable collection that tells when one of its items changes a property: ItemChanged
    /// is raised with the item as the sender. Items added later are watched too, removed items no
    /// longer.
    /// </summary>
    public class ObservableCollectionWithItemChangeEvent<T> : ItemWatchingObservableCollection<T>
    {
        /// <summary>
        /// Raised when an item's property changes; the sender is the item.
        /// </summary>
        public event PropertyChangedEventHandler ItemChanged;

        protected override void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemChanged?.Invoke(sender, e);
        }
    }
}
