using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using MideLia.CommonControls.UI.TreeConfiguration.Classes.Interfaces;

namespace MideLia.CommonControls.UI.TreeConfiguration.Classes
{
    /// <summary>
    /// Base of the tabs of the configuration tree; a change of any property is told to the view.
    /// </summary>
    public class TreeViewTabProviderBase : ITreeViewTabProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// TAG and DisplayName start as empty strings; the other strings start as null.
        /// </summary>
        private string _tag = string.Empty;
        private string _displayName = string.Empty;
        private string _tabInnerImage;
        private string _tabOutterImage;
        /// <summary>
        /// The outer image is visible unless turned off.
        /// </summary>
        private bool _tabOutterImageVisible = true;
        private string _groupBoxDisplayName;
        private object _data;

        public event PropertyChangedEventHandler PropertyChanged;

        public string TAG
        {
            get { return _tag; }
            set { Set(ref _tag, value); }
        }

        public string DisplayName
        {
            get { return _displayName; }
            set { Set(ref _displayName, value); }
        }

        public string TabInnerImage
        {
            get { return _tabInnerImage; }
            set { Set(ref _tabInnerImage, value); }
        }

        public string TabOutterImage
        {
            get { return _tabOutterImage; }
            set { Set(ref _tabOutterImage, value); }
        }

        public bool TabOutterImageVisible
        {
            get { return _tabOutterImageVisible; }
            set { Set(ref _tabOutterImageVisible, value); }
        }

        public string GroupBoxDisplayName
        {
            get { return _groupBoxDisplayName; }
            set { Set(ref _groupBoxDisplayName, value); }
        }

        /// <summary>
        /// Data is neither written nor read by XmlSerializer, so it stays null after loading and
        /// has to be set again.
        /// </summary>
        [XmlIgnore]
        public object Data
        {
            get { return _data; }
            set { Set(ref _data, value); }
        }

        /// <summary>
        /// CallerMemberName fills in the calling property's name. Derived classes can pass a name
        /// to raise the event for another property.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Setting an equal value raises no event. Strings compare by content; Data uses the
            // object's own Equals.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            // The field is assigned before the event, so handlers read the new value.
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
