/*
 * A node of the configuration tree that tells WPF bindings when its caption, icon, visibility or
 * setting groups change. Each of these setters goes through Set, which raises PropertyChanged only
 * when the new value differs by the default equality comparer. The constructor writes the fields
 * directly, so no change events fire while the node is built. It also turns a null group
 * collection into an empty one and a null tag into an empty string, and maps the Visibility
 * argument to a flag.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Forms
{
    /// <summary>
    /// A node of the framing configuration tree: its caption (Name), key (TAG), icon, whether it
    /// is shown, and the setting groups (RuleParamProvider) its tab edits.
    /// </summary>
    public class NameIRuleParameterProviderExtended : INotifyPropertyChanged
    {
        private string _name;
        private string _imageResourceName;
        private bool _isVisible;
        private ObservableCollectionEx<IRuleParameterExtendedProvider> _ruleParamProvider;

        public NameIRuleParameterProviderExtended(string name,
            ObservableCollectionEx<IRuleParameterExtendedProvider> ruleParamProvider, string tag, Visibility visibility = Visibility.Visible)
        {
            _name = name;
            // A node built with null groups can be enumerated at once; the RuleParamProvider
            // setter does not apply this default and can still store null.
            _ruleParamProvider = ruleParamProvider ?? new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            TAG = tag ?? string.Empty;
            // Both Hidden and Collapsed give false, so the node cannot later tell which of the two
            // it was built with.
            _isVisible = visibility == Visibility.Visible;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A plain auto-property that bypasses Set, so changing TAG after construction raises no
        /// PropertyChanged.
        /// </summary>
        public string TAG { get; set; }

        public string Name
        {
            get { return _name; }
            set { Set(ref _name, value); }
        }

        /// <summary>
        /// The icon of the node (a pack URI).
        /// </summary>
        public string ImageResourceName
        {
            get { return _imageResourceName; }
            set { Set(ref _imageResourceName, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { Set(ref _isVisible, value); }
        }

        public ObservableCollectionEx<IRuleParameterExtendedProvider> RuleParamProvider
        {
            get { return _ruleParamProvider; }
            // Only replacing the whole collection goes through Set; adding or removing items in
            // the current collection never reaches it.
            set { Set(ref _ruleParamProvider, value); }
        }

        public override string ToString()
        {
            return _name ?? string.Empty;
        }

        /// <summary>
        /// CallerMemberName fills propertyName with the calling property, e.g. "IsVisible" when
        /// called from that setter, so the event names the right binding.
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Example: setting IsVisible to true while it is already true returns here, and no
            // event is raised.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return;
            }
            field = value;
            // The field is written before the event, so handlers that read the property see the
            // new value.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
