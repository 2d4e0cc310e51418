using System.Collections.Generic;
using System.ComponentModel;

namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// An observable collection that also passes on the property changes of its items: when an
    /// item raises PropertyChanged, the collection raises PropertyChanged and ItemPropertyChanged
    /// with that item as the sender. Items added later are watched too, removed items no longer.
    /// </summary>
    public class ObservableCollectionEx<T> : ItemWatchingObservableCollection<T>
    {
        public ObservableCollectionEx()
        {
        }

        /// <summary>
        /// Whether the editor showing the collection shows the symbolic preview of its items.
        /// </summary>
        public bool IsSymbolicPreviewVisible { get; set; } = true;

        public ObservableCollectionEx(IEnumerable<T> items)
            : base(items)
        {
        }

        /// <summary>
        /// Raised for changes of the collection's own properties (sender: the collection) and of
        /// its items' properties (sender: the item).
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised only when an item's property changes; the sender is the item.
        /// </summary>
        public event PropertyChangedEventHandler ItemPropertyChanged;

        /// <summary>
        /// Adds the items in their order.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Lets the handler hear every property change of the collection and its items.
        /// </summary>
        public void SetPropertyChangedEventHandler(PropertyChangedEventHandler handler)
        {
            if (handler != null)
            {
                PropertyChanged += handler;
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            PropertyChanged?.Invoke(this, e);
        }

        protected override void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ItemPropertyChanged?.Invoke(sender, e);
            PropertyChanged?.Invoke(sender, e);
        }
    }
}
