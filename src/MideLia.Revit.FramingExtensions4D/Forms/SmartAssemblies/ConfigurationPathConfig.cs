/*
 * Holds a set of candidate folders that a WPF settings view binds to: one personal slot and seven
 * shared slots, each with its own enable flag. It loads and saves that set as
 * PathConfiguration.xml. GetSettings reads the stored XML from a given folder or from the default
 * store, or builds a fresh instance, and records that folder so the Save command later writes back
 * to the same place. Browse commands open a folder picker and write the chosen folder into one
 * slot, and each property setter raises PropertyChanged so the view refreshes. GetPath returns the
 * first enabled slot whose folder exists, while SetPath writes one value into every enabled slot.
 */
using System.Windows;
using System.IO;
using System.Windows.Input;
using System.ComponentModel;
using System.Xml.Serialization;
using MideLia.Utilities;
using AppDomainUtils = MideLia.Utilities.AppDomainUtils;
using MideLia.Revit.WPFStyles.Base;
using System.Windows.Forms;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    /// <summary>
    /// A new instance has Personal enabled, every shared flag disabled, and all path strings empty
    /// rather than null until a constructor sets PersonalPath.
    /// </summary>
    public class ConfigurationPathConfig : INotifyPropertyChanged
    {
        /// <summary>
        /// Takes the personal folder from the helper's default tool folder when
        /// GLOBAL_PARAMETERS.IsWallPlus is set. Otherwise it calls the helper with the fixed tool
        /// name shown and false. GetSettings uses this constructor when it is given no initial
        /// personal path.
        /// </summary>
        public ConfigurationPathConfig()
        {
            if (GLOBAL_PARAMETERS.IsWallPlus)
                PersonalPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
            else
                PersonalPath = AppDomainUtils.ApplicationData
                    .GetApplicationDataAndToolFolder("SmartAssemblies1401", false);
        }

        /// <summary>
        /// A null, empty or whitespace argument falls back to the helper's default tool folder with
        /// no arguments, which is the same folder Persist creates when given no folder. This
        /// constructor does not take the IsWallPlus branch of the parameterless one.
        /// </summary>
        public ConfigurationPathConfig(string initialPersonalPath)
        {
            if (!string.IsNullOrWhiteSpace(initialPersonalPath))
                PersonalPath = initialPersonalPath;
            else PersonalPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Only the personal slot starts enabled, so on a new instance GetPath returns PersonalPath
        /// as long as that folder exists.
        /// </summary>
        private bool _personal = true;
        private bool _shared;
        private bool _shared1;


        private string _personalPath = "";
        private string _sharedPath = "";
        private string _sharedPath1 = "";
        /// <summary>
        /// Backing fields for the lazily created commands below; each is built on the first read of
        /// its property and reused on later reads.
        /// </summary>
        private ICommand _browseForPersonal;
        private ICommand _browseForShared;
        private ICommand _browseForShared1;

        private ICommand _save;

        /// <summary>
        /// Folder that the Save command passes to Persist, set through SetExternalConfigurationPath
        /// by GetSettings. Null or blank makes Save write to the default location.
        /// </summary>
        private string _externalConfigurationPath;

        /// <summary>
        /// Opens the folder picker and stores the chosen folder in PersonalPath. A cancelled dialog
        /// yields null and leaves the current path unchanged. Any exception is caught, also leaves
        /// the path unchanged, and shows nothing to the user. Every other Browse method follows
        /// this pattern for its own slot.
        /// </summary>
        public void BrowsePersonal()
        {
            try
            {
                var path = BrowseForFile();
                if (path != null)
                {
                    PersonalPath = path;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern as BrowsePersonal, writing SharedPath.
        /// </summary>
        public void BrowseShared()
        {
            try
            {
                var path = BrowseForFile();
                if (path != null)
                {
                    SharedPath = path;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same pattern as BrowsePersonal, writing SharedPath1.
        /// </summary>
        public void BrowseShared1()
        {
            try
            {
                var path = BrowseForFile();
                if (path != null)
                {
                    SharedPath1 = path;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enable flag for PersonalPath. GetPath checks it first, and SetPath writes PersonalPath
        /// only while it is true.
        /// </summary>
        public bool Personal
        {
            get { return _personal; }
            set
            {
                _personal = value;
                OnPropertyChanged("Personal");
            }
        }

        public string PersonalPath
        {
            get { return _personalPath; }
            set
            {
                _personalPath = value;
                OnPropertyChanged("PersonalPath");
            }
        }


        /// <summary>
        /// Enable flag for SharedPath, second in GetPath's order of preference.
        /// </summary>
        public bool Shared
        {
            get { return _shared; }
            set
            {
                _shared = value;
                OnPropertyChanged("Shared");
            }
        }


        public string SharedPath
        {
            get { return _sharedPath; }
            set
            {
                _sharedPath = value;
                OnPropertyChanged("SharedPath");
            }
        }


        public bool Shared1
        {
            get { return _shared1; }
            set
            {
                _shared1 = value;
                OnPropertyChanged("Shared1");
            }
        }

        /// <summary>
        /// Shared2 to Shared6 follow the same pattern: each flag enables the matching SharedPathN
        /// for both GetPath and SetPath.
        /// </summary>
        private bool _shared2;

        public bool Shared2
        {
            get { return _shared2; }
            set
            {
                _shared2 = value;
                OnPropertyChanged("Shared2");
            }
        }

        private bool _shared3;

        public bool Shared3
        {
            get { return _shared3; }
            set
            {
                _shared3 = value;
                OnPropertyChanged("Shared3");
            }
        }

        private bool _shared4;

        public bool Shared4
        {
            get { return _shared4; }
            set
            {
                _shared4 = value;
                OnPropertyChanged("Shared4");
            }
        }

        private bool _shared5;

        public bool Shared5
        {
            get { return _shared5; }
            set
            {
                _shared5 = value;
                OnPropertyChanged("Shared5");
            }
        }

        private bool _shared6;

        public bool Shared6
        {
            get { return _shared6; }
            set
            {
                _shared6 = value;
                OnPropertyChanged("Shared6");
            }
        }

        private string _sharedPath2 = "";

        public string SharedPath1
        {
            get { return _sharedPath1; }
            set
            {
                _sharedPath1 = value;
                OnPropertyChanged("SharedPath1");
            }
        }

        public string SharedPath2
        {
            get { return _sharedPath2; }
            set
            {
                _sharedPath2 = value;
                OnPropertyChanged("SharedPath2");
            }
        }

        private string _sharedPath3 = "";

        public string SharedPath3
        {
            get { return _sharedPath3; }
            set
            {
                _sharedPath3 = value;
                OnPropertyChanged("SharedPath3");
            }
        }

        private string _sharedPath4 = "";

        public string SharedPath4
        {
            get { return _sharedPath4; }
            set
            {
                _sharedPath4 = value;
                OnPropertyChanged("SharedPath4");
            }
        }

        private string _sharedPath5 = "";

        public string SharedPath5
        {
            get { return _sharedPath5; }
            set
            {
                _sharedPath5 = value;
                OnPropertyChanged("SharedPath5");
            }
        }

        private string _sharedPath6 = "";

        public string SharedPath6
        {
            get { return _sharedPath6; }
            set
            {
                _sharedPath6 = value;
                OnPropertyChanged("SharedPath6");
            }
        }

        /// <summary>
        /// File name used for both reading and writing. It is combined with a folder when one is
        /// given, or passed alone to the default-location helpers. Being static and marked
        /// XmlIgnore, it is not written into the XML.
        /// </summary>
        [XmlIgnore]
        public static string ConfigFileName = "PathConfiguration.xml";

        private ICommand _browseForShared2;

        private ICommand _browseForShared3;

        private ICommand _browseForShared4;

        private ICommand _browseForShared5;

        private ICommand _browseForShared6;

        /// <summary>
        /// Same pattern as BrowsePersonal, writing SharedPath2; the methods for slots 3 to 6 below
        /// differ only in the property they set.
        /// </summary>
        public void BrowseShared2()
        {
            try
            {
                var path = BrowseForFile();
                if (path != null)
                {
                    SharedPath2 = path;
                }
            }
            catch
            {
            }
        }

        public void BrowseShared3()
        {
            try
            {
                var path = BrowseForFile();
                if (path != null)
                {
                    SharedPath3 = path;
                }
            }
            catch
            {
            }
        }

        public void BrowseShared4()
        {
            try
            {
                var path = BrowseForFile();
                if (path != null)
                {
                    SharedPath4 = path;
                }
            }
            catch
            {
            }
        }

        public void BrowseShared5()
        {
            try
            {
                var path = BrowseForFile();
                if (path != null)
                {
                    SharedPath5 = path;
                }
            }
            catch
            {
            }
        }

        public void BrowseShared6()
        {
            try
            {
                var path = BrowseForFile();
                if (path != null)
                {
                    SharedPath6 = path;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// XmlIgnore keeps the command out of the serialized settings. On first read the getter
        /// builds a RelayCommandWithRS that calls BrowsePersonal and whose can-execute predicate
        /// returns true. Assigning the setter replaces the cached command.
        /// </summary>
        [XmlIgnore]
        public ICommand BrowseForPersonal
        {
            get
            {
                if (_browseForPersonal == null)
                {
                    _browseForPersonal = new RelayCommandWithRS(
                        param => BrowsePersonal(),
                        param => true
                    );
                }

                return _browseForPersonal;
            }
            set => _browseForPersonal = value;
        }

        /// <summary>
        /// Same lazy creation as BrowseForPersonal, bound to BrowseShared; the commands for slots 1
        /// to 6 below repeat this with their own Browse method.
        /// </summary>
        [XmlIgnore]
        public ICommand BrowseForShared
        {
            get
            {
                if (_browseForShared == null)
                {
                    _browseForShared = new RelayCommandWithRS(
                        param => BrowseShared(),
                        param => true
                    );
                }

                return _browseForShared;
            }
            set => _browseForShared = value;
        }

        [XmlIgnore]
        public ICommand BrowseForShared1
        {
            get
            {
                if (_browseForShared1 == null)
                {
                    _browseForShared1 = new RelayCommandWithRS(
                        param => BrowseShared1(),
                        param => true
                    );
                }

                return _browseForShared1;
            }
            set => _browseForShared1 = value;
        }

        [XmlIgnore]
        public ICommand BrowseForShared2
        {
            get
            {
                if (_browseForShared2 == null)
                {
                    _browseForShared2 = new RelayCommandWithRS(
                        param => BrowseShared2(),
                        param => true
                    );
                }

                return _browseForShared2;
            }
            set => _browseForShared2 = value;
        }

        [XmlIgnore]
        public ICommand BrowseForShared3
        {
            get
            {
                if (_browseForShared3 == null)
                {
                    _browseForShared3 = new RelayCommandWithRS(
                        param => BrowseShared3(),
                        param => true
                    );
                }

                return _browseForShared3;
            }
            set => _browseForShared3 = value;
        }

        [XmlIgnore]
        public ICommand BrowseForShared4
        {
            get
            {
                if (_browseForShared4 == null)
                {
                    _browseForShared4 = new RelayCommandWithRS(
                        param => BrowseShared4(),
                        param => true
                    );
                }

                return _browseForShared4;
            }
            set => _browseForShared4 = value;
        }

        [XmlIgnore]
        public ICommand BrowseForShared5
        {
            get
            {
                if (_browseForShared5 == null)
                {
                    _browseForShared5 = new RelayCommandWithRS(
                        param => BrowseShared5(),
                        param => true
                    );
                }

                return _browseForShared5;
            }
            set => _browseForShared5 = value;
        }

        [XmlIgnore]
        public ICommand BrowseForShared6
        {
            get
            {
                if (_browseForShared6 == null)
                {
                    _browseForShared6 = new RelayCommandWithRS(
                        param => BrowseShared6(),
                        param => true
                    );
                }

                return _browseForShared6;
            }
            set => _browseForShared6 = value;
        }

        /// <summary>
        /// The lambda reads _externalConfigurationPath each time the command runs, not when the
        /// command is created. A later SetExternalConfigurationPath call therefore redirects where
        /// Save writes.
        /// </summary>
        [XmlIgnore]
        public ICommand Save
        {
            get
            {
                if (_save == null)
                {
                    _save = new RelayCommandWithRS(
                        param => Persist(_externalConfigurationPath),
                        param => true
                    );
                }

                return _save;
            }
            set => _save = value;
        }

        /// <summary>
        /// Passes all three arguments through to GetSettings unchanged.
        /// </summary>
        public static ConfigurationPathConfig GetSettingsFramingTools(bool initalizeIfEmpty = true,
            string initialPersonalPath = "", string pathToConfig = null)
        {
            return GetSettings(initalizeIfEmpty, initialPersonalPath, pathToConfig);
        }

        /// <summary>
        /// With a non-blank pathToConfig, reads PathConfiguration.xml from that folder; otherwise
        /// asks the helper to read PathConfiguration.xml from its default store. Three cases all
        /// reach the fallback below: a read that throws, one that returns null, or one that yields
        /// no ConfigurationPathConfig. Example: GetSettings(true, "Tools") with nothing stored
        /// returns a new instance with PersonalPath "Tools", only Personal enabled, and a null Save
        /// target, so it saves to the default location.
        /// </summary>
        public static ConfigurationPathConfig GetSettings(bool initalizeIfEmpty = true,
            string initialPersonalPath = "", string pathToConfig = null)
        {
            try
            {
                ConfigurationPathConfig settings;
                if (!string.IsNullOrWhiteSpace(pathToConfig))
                    settings =
                        AppDomainUtils.ApplicationData.DeserializeXmlFromPath(typeof(ConfigurationPathConfig),
                            Path.Combine(pathToConfig, ConfigFileName), false) as ConfigurationPathConfig;
                else
                    settings =
                        AppDomainUtils.ApplicationData.DeserializeXml(typeof(ConfigurationPathConfig),
                            ConfigFileName) as ConfigurationPathConfig;
                if (settings != null)
                {
                    // Records the source folder so the Save command writes back to the folder the
                    // file was read from.
                    settings.SetExternalConfigurationPath(pathToConfig);
                    return settings;
                }
            }
            catch
            {
            }

            // Reached only when nothing was loaded. A blank initialPersonalPath uses the
            // parameterless constructor, so its IsWallPlus choice of default folder applies.
            if (initalizeIfEmpty)
            {
                if (string.IsNullOrWhiteSpace(initialPersonalPath))
                {
                    var val = new ConfigurationPathConfig();
                    val.SetExternalConfigurationPath(pathToConfig);
                    return val;
                }
                else
                {
                    var val = new ConfigurationPathConfig(initialPersonalPath);
                    val.SetExternalConfigurationPath(pathToConfig);
                    return val;
                }
            }

            // Reached only when initalizeIfEmpty is false and nothing could be loaded, so callers
            // must handle null.
            return null;
        }

        /// <summary>
        /// Sets the folder that the Save command writes to; null or blank means the default
        /// location.
        /// </summary>
        public void SetExternalConfigurationPath(string pathToConfig)
        {
            _externalConfigurationPath = pathToConfig;
        }

        /// <summary>
        /// Null, empty or whitespace selects the default location. Any other value is treated as
        /// a folder. Any failure is reported to the user in a message box and nothing is saved.
        /// </summary>
        public void Persist(string pathToConfig = null)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(pathToConfig))
                {
                    var path = pathToConfig;
                    // Creates the chosen folder first so the combined file path has a folder to be
                    // written into.
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, ConfigFileName));
                }
                else
                {
                    // Ensures the helper's default tool folder exists before SerializeXml is
                    // called with the file name alone.
                    var path = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                    AppDomainUtils.ApplicationData.SerializeXml(this, ConfigFileName);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("The settings could not be saved: " + ex.Message);
            }
        }


        /// <summary>
        /// Every setter in this class calls this, even when the new value equals the old one.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }


        /// <summary>
        /// Opens a folder picker, not a file picker. Returns the selected folder, or null when the
        /// dialog ends with any result other than OK.
        /// </summary>
        private string BrowseForFile()
        {
            var folderBrowserDialog = new FolderBrowserDialog();
            var result = folderBrowserDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
                return folderBrowserDialog.SelectedPath;
            return null;
        }


        /// <summary>
        /// Checks slots in the order Personal, Shared, Shared1 to Shared6. It returns the first one
        /// whose flag is set and whose folder exists. Directory.Exists returns false for null,
        /// empty or missing paths, so those slots are skipped. Example: Personal enabled with a
        /// deleted folder and Shared2 enabled with an existing folder returns SharedPath2. Returns
        /// null when no slot qualifies.
        /// </summary>
        public string GetPath()
        {
            try
            {
                if (Personal && Directory.Exists(PersonalPath))
                    return PersonalPath;
                if (Shared && Directory.Exists(SharedPath))
                    return SharedPath;
                if (Shared1 && Directory.Exists(SharedPath1))
                    return SharedPath1;
                if (Shared2 && Directory.Exists(SharedPath2))
                    return SharedPath2;
                if (Shared3 && Directory.Exists(SharedPath3))
                    return SharedPath3;
                if (Shared4 && Directory.Exists(SharedPath4))
                    return SharedPath4;
                if (Shared5 && Directory.Exists(SharedPath5))
                    return SharedPath5;
                if (Shared6 && Directory.Exists(SharedPath6))
                    return SharedPath6;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Unlike GetPath, writes the value into every enabled slot, not only the first. Example:
        /// with Personal and Shared3 both enabled, PersonalPath and SharedPath3 both become path;
        /// with no flag set, nothing changes.
        /// </summary>
        internal void SetPath(string path)
        {
            try
            {
                if (Personal)
                    PersonalPath = path;
                if (Shared)
                    SharedPath = path;
                if (Shared1)
                    SharedPath1 = path;
                if (Shared2)
                    SharedPath2 = path;
                if (Shared3)
                    SharedPath3 = path;
                if (Shared4)
                    SharedPath4 = path;
                if (Shared5)
                    SharedPath5 = path;
                if (Shared6)
                    SharedPath6 = path;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disables every slot, so GetPath returns null until a flag is set again. Each setter in
        /// the chain raises its own PropertyChanged.
        /// </summary>
        public void SetAllPathToFalse()
        {
            Personal = Shared = Shared1 = Shared2 = Shared3 = Shared4 = Shared5 = Shared6 = false;
        }
    }
}
