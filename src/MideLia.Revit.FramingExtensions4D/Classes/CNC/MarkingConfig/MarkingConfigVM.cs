using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using MideLia.CncWood;
using MideLia.CncWood.ExporterConfiguration;
using MideLia.CncWood.ExporterConfiguration.ElementMarking;
using MideLia.Common.Filtering.Model;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig
{
    /// <summary>
    /// One CNC marking configuration, kept as "&lt;name&gt;.xml" in the marking folder of an
    /// export configuration: the marking rules of plates, studs, CLT panels and wooden details,
    /// and the element filters that choose which members are marked. A new configuration holds the
    /// default rules of each kind (CNCMarkingRule.CreateDefault*) and a new GUID.
    /// </summary>
    [XmlRoot("MarkingConfig")]
    public class MarkingConfigVM : IXmlConfiguration, INotifyPropertyChanged
    {
        /// <summary>
        /// The folder, under an export configuration's folder, that holds its marking
        /// configurations.
        /// </summary>
        public const string MarkingConfigurationsFolderName = "Marking Configurations";

        private string _configurationName = "";
        private CNCMarkingRule _platesMarkingRules = CNCMarkingRule.CreateDefaultPlatesNamigConfiguration();
        private CNCMarkingRule _studsMarkingRules = CNCMarkingRule.CreateDefaultStudsNamigConfiguration();
        private CNCMarkingRule _cltPanelsMarkingRules = CNCMarkingRule.CreateDefaultCltPanelsNamigConfiguration();
        private CNCMarkingRule _woodenDetailsMarkingRules = CNCMarkingRule.CreateDefaultWoodenDetailsNamigConfiguration();
        private MarkingFilterRules _filterRules = MarkingFilterRules.CreateDefault();
        private MarkingFilterRules _filterDetailsRules = MarkingFilterRules.CreateDefault();
        private FilteringBy3ViewModel<Element, Parameter, object> _filteringVM;
        private FilteringBy3ViewModel<Element, Parameter, object> _filteringDetailsVM;

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlAttribute]
        public string GUID { get; set; } = Guid.NewGuid().ToString().ToUpperInvariant();

        [XmlAttribute]
        public string ConfigurationName
        {
            get => _configurationName;
            set
            {
                _configurationName = value;
                OnPropertyChanged();
            }
        }

        [XmlAttribute]
        public bool IsPedefinedConfig { get; set; }

        public CNCMarkingRule PlatesMarkingRules
        {
            get => _platesMarkingRules;
            set
            {
                _platesMarkingRules = value;
                OnPropertyChanged();
            }
        }

        public CNCMarkingRule StudsMarkingRules
        {
            get => _studsMarkingRules;
            set
            {
                _studsMarkingRules = value;
                OnPropertyChanged();
            }
        }

        public CNCMarkingRule CltPanelsMarkingRules
        {
            get => _cltPanelsMarkingRules;
            set
            {
                _cltPanelsMarkingRules = value;
                OnPropertyChanged();
            }
        }

        public CNCMarkingRule WoodenDetailsMarkingRules
        {
            get => _woodenDetailsMarkingRules;
            set
            {
                _woodenDetailsMarkingRules = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The filters choosing the frame members to mark.
        /// </summary>
        public MarkingFilterRules FilterRules
        {
            get => _filterRules;
            set
            {
                _filterRules = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The filters choosing the wooden details to mark.
        /// </summary>
        public MarkingFilterRules FilterDetailsRules
        {
            get => _filterDetailsRules;
            set
            {
                _filterDetailsRules = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The editor's filters of frame members, set while the configuration is edited; not
        /// written to the file.
        /// </summary>
        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringVM
        {
            get => _filteringVM;
            set
            {
                _filteringVM = value;
                OnPropertyChanged();
            }
        }

        [XmlIgnore]
        public FilteringBy3ViewModel<Element, Parameter, object> FilteringDetailsVM
        {
            get => _filteringDetailsVM;
            set
            {
                _filteringDetailsVM = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The marking folder of the export configuration whose folder is configDirectory.
        /// </summary>
        public static string GetPath(string configDirectory)
        {
            return Path.Combine(configDirectory ?? string.Empty, MarkingConfigurationsFolderName);
        }

        /// <summary>
        /// The marking the export uses with the default export configuration of the machine type
        /// (Core.SawType; the first when none is the default, one made when none is saved): the
        /// one chosen in its marking folder, as ElementMarkingConfigSelectionViewModel finds it.
        /// </summary>
        public static MarkingConfigVM GetConfig()
        {
            var exportConfig = new ExportConfigRepository(Core.GetActiveConfigurationsLocation()).GetDefaultOrFirstConfig();
            return new ElementMarkingConfigSelectionViewModel(null, exportConfig).CurrentConfig;
        }

        /// <summary>
        /// Writes the configuration as "&lt;name&gt;.xml" in folder (created when missing) under
        /// the given name; characters a file name can't hold are replaced by "_". The naming rules
        /// and the filters take what the editor shows first.
        /// </summary>
        public void Persist(string name, string folder)
        {
            ConfigurationName = name;
            if (FilteringVM != null)
            {
                FilterRules = MarkingFilterRules.FromEditor(FilteringVM);
            }
            if (FilteringDetailsVM != null)
            {
                FilterDetailsRules = MarkingFilterRules.FromEditor(FilteringDetailsVM);
            }
            foreach (var rules in new[] { PlatesMarkingRules, StudsMarkingRules, CltPanelsMarkingRules, WoodenDetailsMarkingRules })
            {
                if (rules == null)
                {
                    continue;
                }
                rules.CommonNamingRule?.SyncRulesFromItems();
                rules.MarkNamingRule?.SyncRulesFromItems();
                rules.PositionNamingRule?.SyncRulesFromItems();
                rules.ModuleMarkNamingRule?.SyncRulesFromItems();
                rules.AnnotationNamingRule?.SyncRulesFromItems();
            }

            if (!string.IsNullOrEmpty(folder) && !Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            var invalid = Path.GetInvalidFileNameChars();
            var fileName = new string((name ?? string.Empty).Select(c => invalid.Contains(c) ? '_' : c).ToArray()) + ".xml";
            Serializer.SerializeXml(this, Path.Combine(folder ?? string.Empty, fileName));
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
