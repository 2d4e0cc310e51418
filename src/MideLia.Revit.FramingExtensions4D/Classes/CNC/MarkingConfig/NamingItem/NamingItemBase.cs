using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem
{
    /// <summary>
    /// Common part of the naming items: the prefix and suffix put around the value, the caption
    /// shown in the rule editor and the editor's selection flags. A derived item only says how its
    /// value is read from an element (GetValue gives the bare value, without prefix and suffix).
    /// </summary>
    public abstract class NamingItemBase : INamingItem
    {
        private string _prefix = "";
        private string _suffix = "";
        private string _displayName;
        private bool _isSelected;
        private bool _isSelectedSelected;

        protected NamingItemBase(string guid, string displayName)
        {
            GUID = guid;
            _displayName = displayName;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Identifies the kind of item, the same for every instance of a derived class.
        /// </summary>
        [XmlAttribute]
        public string GUID { get; set; }

        [XmlAttribute]
        public string Prefix
        {
            get => _prefix;
            set
            {
                _prefix = value ?? "";
                OnPropertyChanged();
                OnPropertyChanged(nameof(ActualDisplayName));
            }
        }

        [XmlAttribute]
        public string Suffix
        {
            get => _suffix;
            set
            {
                _suffix = value ?? "";
                OnPropertyChanged();
                OnPropertyChanged(nameof(ActualDisplayName));
            }
        }

        [XmlIgnore]
        public string DisplayName
        {
            get => _displayName;
            set
            {
                _displayName = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(ActualDisplayName));
            }
        }

        /// <summary>
        /// The caption with the prefix and suffix around it, as the item appears in a name,
        /// e.g. "[Part Number]_".
        /// </summary>
        [XmlIgnore]
        public string ActualDisplayName => Prefix + "[" + DisplayName + "]" + Suffix;

        [XmlIgnore]
        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }

        [XmlIgnore]
        public bool IsSelectedSelected
        {
            get => _isSelectedSelected;
            set
            {
                _isSelectedSelected = value;
                OnPropertyChanged();
            }
        }

        public abstract string GetValue(Element element);

        public bool IsValueEmpty(Element element)
        {
            return string.IsNullOrWhiteSpace(GetValue(element));
        }

        /// <summary>
        /// The string value of a parameter, or "" when the element lacks it or it has no value.
        /// </summary>
        protected static string ReadString(Parameter parameter)
        {
            if (parameter == null || !parameter.HasValue)
            {
                return "";
            }
            if (parameter.StorageType == StorageType.String)
            {
                return (parameter.AsString() ?? "").Trim();
            }
            return (parameter.AsValueString() ?? "").Trim();
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
