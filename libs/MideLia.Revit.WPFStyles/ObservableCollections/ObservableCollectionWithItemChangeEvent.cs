using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// An observable collection that tells when one of its items changes a property: ItemChanged
    /// is raised with the item as the sender. Items added later are watched too, removed items no
    /// longer.
    /// </summary>
    public class ObservableCollectionWithItemChangeEvent<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Raised when an item's property changes; the sender is the item.
        /// </summary>
        public event PropertyChangedEventHandler ItemChanged;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += OnItemChanged;
            }
        }

        protected override void SetItem(int index, T item)
        {
            if (this[index] is INotifyPropertyChanged old)
            {
                old.PropertyChanged -= OnItemChanged;
            }
            base.SetItem(index, item);
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += OnItemChanged;
            }
        }

        protected override void RemoveItem(int index)
        {
            if (this[index] is INotifyPropertyChanged old)
            {
                old.PropertyChanged -= OnItemChanged;
            }
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                if (item is INotifyPropertyChanged old)
                {
                    old.PropertyChanged -= OnItemChanged;
                }
            }
            base.ClearItems();
        }

        private void OnItemChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemChanged?.Invoke(sender, e);
        }
    }
}
