using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// A node of the configuration tree: its caption and picture, and the tabs shown when it is
    /// selected.
    /// </summary>
    public class TreeViewNodeProvider : INotifyPropertyChanged
    {
        private string _header;
        private string _imageResourceName;
        private object _data;
        private object _visibilitySettings;

        public TreeViewNodeProvider(string header, ObservableCollectionEx<ITreeViewTabProvider> tabsProvider, string TAG)
        {
            _header = header;
            TabsProvider = tabsProvider ?? new ObservableCollectionEx<ITreeViewTabProvider>();
            this.TAG = TAG;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Header
        {
            get { return _header; }
            set { Set(ref _header, value); }
        }

        public string TAG { get; }

        public ObservableCollectionEx<ITreeViewTabProvider> TabsProvider { get; }

        /// <summary>
        /// The picture of the node (a pack URI).
        /// </summary>
        public string ImageResourceName
        {
            get { return _imageResourceName; }
            set { Set(ref _imageResourceName, value); }
        }

        /// <summary>
        /// The object the node's tabs edit.
        /// </summary>
        public object Data
        {
            get { return _data; }
            set { Set(ref _data, value); }
        }

        /// <summary>
        /// The settings the node's templates read to show or hide their parts.
        /// </summary>
        public object VisibilitySettings
        {
            get { return _visibilitySettings; }
            set { Set(ref _visibilitySettings, value); }
        }

        public override string ToString()
        {
            return _header ?? string.Empty;
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
