using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.Mark;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config
{
    /// <summary>
    /// One tab of the configuration tree: its tag, group, shown name, visibility and the stud type
    /// it configures. The tree renames tabs through DisplayName, so each change is announced.
    /// </summary>
    public class RuleParameterProviderBase : IRuleParameterExtendedProvider
    {
        private string _tag = string.Empty;
        private string _groupName = string.Empty;
        private string _displayName = string.Empty;
        private bool _isVisible = true;
        private StudType _studsType;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Marks tabs the tree treats in a special way (e.g. "CustomDisplayName" keeps its name).
        /// </summary>
        [XmlIgnore]
        public string TAG
        {
            get => _tag;
            set { _tag = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The group of the tab; its rule names start with it.
        /// </summary>
        [XmlIgnore]
        public string GroupName
        {
            get => _groupName;
            set { _groupName = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public string DisplayName
        {
            get => _displayName;
            set { _displayName = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public bool IsVisible
        {
            get => _isVisible;
            set { _isVisible = value; OnPropertyChanged(); }
        }

        [XmlIgnore]
        public StudType StudsType
        {
            get => _studsType;
            set { _studsType = value; OnPropertyChanged(); }
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
