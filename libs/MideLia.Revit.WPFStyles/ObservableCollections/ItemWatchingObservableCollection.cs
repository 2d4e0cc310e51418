using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// An observable collection that listens to the property changes of its items: every item
    /// that raises PropertyChanged is watched while it is in the collection (items added later
    /// too, removed or replaced items no longer), and its changes go to OnItemPropertyChanged.
    /// </summary>
    public abstract class ItemWatchingObservableCollection<T> : ObservableCollection<T>
    {
        protected ItemWatchingObservableCollection()
        {
        }

        /// <summary>
        /// Adds the items in their order; null adds none.
        /// </summary>
        protected ItemWatchingObservableCollection(IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// A watched item changed a property; the sender is the item.
        /// </summary>
        protected abstract void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e);

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Watch(item);
        }

        protected override void SetItem(int index, T item)
        {
            Unwatch(this[index]);
            base.SetItem(index, item);
            Watch(item);
        }

        protected override void RemoveItem(int index)
        {
            Unwatch(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                Unwatch(item);
            }
            base.ClearItems();
        }

        private void Watch(T item)
        {
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += OnItemPropertyChanged;
            }
        }

        private void Unwatch(T item)
        {
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= OnItemPropertyChanged;
            }
        }
    }
}
