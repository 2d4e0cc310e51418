using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace MideLia.Revit.WPFStyles.ObservableCollections
{
    /// <summary>
    /// An observable collection that also reports a change inside an item as a change of the
    /// collection: when an item raises PropertyChanged, CollectionChanged is raised as a Replace
    /// of that item, so views and owners listening to the collection see edits of its items too.
    /// </summary>
    public class TrulyObservableCollection<T> : ItemWatchingObservableCollection<T>
    {
        public TrulyObservableCollection()
        {
        }

        public TrulyObservableCollection(IEnumerable<T> items)
            : base(items)
        {
        }

        protected override void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var index = IndexOf((T)sender);
            if (index < 0)
            {
                return;
            }
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, sender, sender, index));
        }
    }
}
