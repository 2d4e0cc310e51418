using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;
using MideLia.Revit.WPFStyles.ObservableCollections;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    /// <summary>
    /// A rule that builds one text of a CNC part (its name, mark, position, module mark or
    /// annotation) from naming items in order, each item's value with its prefix and suffix.
    /// RuleItems is what the editor works on; Rules is the same items as plain objects, the form
    /// the XML file keeps (an interface-typed collection can't be written by XmlSerializer). After
    /// reading a file, RuleItems is rebuilt from Rules on first use.
    /// </summary>
    public class NamingRule : INotifyPropertyChanged
    {
        private TrulyObservableCollection<INamingItem> _ruleItems;
        private List<object> _rules = new List<object>();
        private TextPositionRule _textPositioningRule = new TextPositionRule();

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlIgnore]
        public TrulyObservableCollection<INamingItem> RuleItems
        {
            get
            {
                if (_ruleItems == null)
                {
                    _ruleItems = new TrulyObservableCollection<INamingItem>(
                        (_rules ?? new List<object>()).OfType<INamingItem>().ToList());
                }
                return _ruleItems;
            }
            set
            {
                _ruleItems = value;
                OnPropertyChanged();
            }
        }

        [XmlArrayItem(typeof(CNCPartNumberNI))]
        [XmlArrayItem(typeof(CNCPartNameNI))]
        [XmlArrayItem(typeof(FmModuleMarkNI))]
        public List<object> Rules
        {
            get => _rules;
            set
            {
                _rules = value;
                // Items read from a file replace what the editor showed.
                _ruleItems = null;
                OnPropertyChanged();
            }
        }

        public TextPositionRule TextPositioningRule
        {
            get => _textPositioningRule;
            set
            {
                _textPositioningRule = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The text for element: each item with a value gives prefix + value + suffix, in the
        /// order of RuleItems; items with no value on the element are left out with their prefix
        /// and suffix. No items give "".
        /// </summary>
        public string GenerateName(Element element)
        {
            if (element == null)
            {
                return "";
            }
            var sb = new StringBuilder();
            foreach (var item in RuleItems)
            {
                if (item == null || item.IsValueEmpty(element))
                {
                    continue;
                }
                sb.Append(item.Prefix).Append(item.GetValue(element)).Append(item.Suffix);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Copies RuleItems into Rules, so that edits made in the editor are what gets written.
        /// </summary>
        public void SyncRulesFromItems()
        {
            if (_ruleItems != null)
            {
                _rules = _ruleItems.Cast<object>().ToList();
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
