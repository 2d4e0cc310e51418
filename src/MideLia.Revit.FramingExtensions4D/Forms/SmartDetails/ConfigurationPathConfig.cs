/*
 * Holds the folder settings for smart details: one personal folder, one main shared folder and six
 * numbered shared folders, each with an on/off flag and a path. The class serves as a WPF view
 * model. Each property setter raises PropertyChanged, and lazily built commands open a folder
 * picker or save. The same object is written to and read back from ConfigFileName through
 * ApplicationData, and XmlIgnore keeps the command properties out of the XML. GetSettings is the
 * way in for loading, and Persist, reached through the Save command, writes the current state
 * back.
 */
using MideLia.Revit.WPFStyles.Base;
using System.IO;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows.Input;
using System.Windows.Forms;
using MideLia.Utilities.AppDomainUtils;
using MideLia.Revit.WPFStyles.CommonResources;
using MideLia.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartDetails
{
    public class ConfigurationPathConfig : INotifyPropertyChanged
    {
        /// <summary>
        /// XmlIgnore keeps this name out of the XML. Persist and GetSettings both pass it to
        /// ApplicationData as the file name.
        /// </summary>
        [XmlIgnore]
        public static string ConfigFileName = "PathConfiguration.xml";


        /// <summary>
        /// Backing fields for the commands. Each stays null until its property getter is first
        /// read, unless a caller assigns one through the setter.
        /// </summary>
        private ICommand browseForPersonal;
        private ICommand browseForShared;
        private ICommand _browseForShared1;
        private ICommand _browseForShared2;
        private ICommand _browseForShared3;
        private ICommand _browseForShared4;
        private ICommand _browseForShared5;
        private ICommand _browseForShared6;
        private ICommand save;

        /// <summary>
        /// Personal starts enabled and every shared flag starts disabled, so a fresh object has
        /// only the personal flag set.
        /// </summary>
        private bool personal = true;
        private bool shared;
        private bool _shared1;
        private bool _shared2;
        private bool _shared3;
        private bool _shared4;
        private bool _shared5;
        private bool _shared6;

        /// <summary>
        /// Paths start as empty strings rather than null. The constructor then replaces
        /// PersonalPath.
        /// </summary>
        private string personalPath = "";
        private string sharedPath = "";
        private string _sharedPath1 = "";
        private string _sharedPath2 = "";
        private string _sharedPath3 = "";
        private string _sharedPath4 = "";
        private string _sharedPath5 = "";
        private string _sharedPath6 = "";

        public event PropertyChangedEventHandler PropertyChanged;

        public ConfigurationPathConfig()
        {
            // The default personal folder depends on GLOBAL_PARAMETERS.IsWallPlus. One branch
            // takes the folder from the no-argument call. The other asks for the subfolder named
            // by SmartDetailsConfigurationsFolderName, passing false as the second argument.
            if (GLOBAL_PARAMETERS.IsWallPlus)
                PersonalPath = ApplicationData.GetApplicationDataAndToolFolder();
            else
                PersonalPath = ApplicationData.GetApplicationDataAndToolFolder(ConfigManagerSettings
                    .SmartDetailsConfigurationsFolderName, false);
        }

        [XmlIgnore]
        public ICommand BrowseForPersonal
        {
            get
            {
                // Built on first read and cached, so repeated reads by bindings return the same
                // instance. The can-execute delegate always returns true, so this command never
                // disables its button.
                if (browseForPersonal == null)
                    browseForPersonal = new RelayCommandWithRS(param => { BrowsePersonal(); }, param => true);
                return browseForPersonal;
            }
            set => browseForPersonal = value;
        }

        [XmlIgnore]
        public ICommand BrowseForShared
        {
            get
            {
                if (browseForShared == null)
                    browseForShared = new RelayCommandWithRS(param => { BrowseShared(); }, param => true);
                return browseForShared;
            }
            set => browseForShared = value;
        }

        [XmlIgnore]
        public ICommand Save
        {
            get
            {
                if (save == null)
                    save = new RelayCommandWithRS(param => { Persist(); }, param => true);
                return save;
            }
            set => save = value;
        }

        public bool Personal
        {
            get => personal;
            set
            {
                // Raises PropertyChanged on every assignment, even when the value is unchanged.
                // The other properties follow the same pattern.
                personal = value;
                OnPropertyChanged("Personal");
            }
        }

        public string PersonalPath
        {
            get => personalPath;
            set
            {
                personalPath = value;
                OnPropertyChanged("PersonalPath");
            }
        }

        public bool Shared
        {
            get => shared;
            set
            {
                shared = value;
                OnPropertyChanged("Shared");
            }
        }

        public string SharedPath
        {
            get => sharedPath;
            set
            {
                sharedPath = value;
                OnPropertyChanged("SharedPath");
            }
        }

        /// <summary>
        /// Shared1 to Shared6 and SharedPath1 to SharedPath6 mirror Shared and SharedPath. Persist
        /// checks only Shared and SharedPath, so the numbered folders are stored but never created
        /// there.
        /// </summary>
        public bool Shared1
        {
            get => _shared1;
            set
            {
                _shared1 = value;
                OnPropertyChanged("Shared1");
            }
        }

        public bool Shared2
        {
            get => _shared2;
            set
            {
                _shared2 = value;
                OnPropertyChanged("Shared2");
            }
        }

        public bool Shared3
        {
            get => _shared3;
            set
            {
                _shared3 = value;
                OnPropertyChanged("Shared3");
            }
        }

        public bool Shared4
        {
            get => _shared4;
            set
            {
                _shared4 = value;
                OnPropertyChanged("Shared4");
            }
        }

        public bool Shared5
        {
            get => _shared5;
            set
            {
                _shared5 = value;
                OnPropertyChanged("Shared5");
            }
        }

        public bool Shared6
        {
            get => _shared6;
            set
            {
                _shared6 = value;
                OnPropertyChanged("Shared6");
            }
        }

        public string SharedPath1
        {
            get => _sharedPath1;
            set
            {
                _sharedPath1 = value;
                OnPropertyChanged("SharedPath1");
            }
        }

        public string SharedPath2
        {
            get => _sharedPath2;
            set
            {
                _sharedPath2 = value;
                OnPropertyChanged("SharedPath2");
            }
        }

        public string SharedPath3
        {
            get => _sharedPath3;
            set
            {
                _sharedPath3 = value;
                OnPropertyChanged("SharedPath3");
            }
        }

        public string SharedPath4
        {
            get => _sharedPath4;
            set
            {
                _sharedPath4 = value;
                OnPropertyChanged("SharedPath4");
            }
        }

        public string SharedPath5
        {
            get => _sharedPath5;
            set
            {
                _sharedPath5 = value;
                OnPropertyChanged("SharedPath5");
            }
        }

        public string SharedPath6
        {
            get => _sharedPath6;
            set
            {
                _sharedPath6 = value;
                OnPropertyChanged("SharedPath6");
            }
        }

        [XmlIgnore]
        public ICommand BrowseForShared1
        {
            get
            {
                if (_browseForShared1 == null)
                    _browseForShared1 = new RelayCommandWithRS(param => { BrowseShared1(); }, param => true);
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
                    _browseForShared2 = new RelayCommandWithRS(param => { BrowseShared2(); }, param => true);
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
                    _browseForShared3 = new RelayCommandWithRS(param => { BrowseShared3(); }, param => true);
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
                    _browseForShared4 = new RelayCommandWithRS(param => { BrowseShared4(); }, param => true);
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
                    _browseForShared5 = new RelayCommandWithRS(param => { BrowseShared5(); }, param => true);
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
                    _browseForShared6 = new RelayCommandWithRS(param => { BrowseShared6(); }, param => true);
                return _browseForShared6;
            }
            set => _browseForShared6 = value;
        }

        public void BrowsePersonal()
        {
            try
            {
                // A null result means the dialog was not confirmed, so the existing path is kept.
                var result = BrowseForFile();
                if (result != null) PersonalPath = result;
            }
            catch
            {
            }
        }

        public void BrowseShared()
        {
            try
            {
                var result = BrowseForFile();
                if (result != null) SharedPath = result;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as BrowsePersonal but writes to SharedPath1. The other numbered variants
        /// differ only in the property they set.
        /// </summary>
        public void BrowseShared1()
        {
            try
            {
                var result = BrowseForFile();
                if (result != null) SharedPath1 = result;
            }
            catch
            {
            }
        }

        public void BrowseShared2()
        {
            try
            {
                var result = BrowseForFile();
                if (result != null) SharedPath2 = result;
            }
            catch
            {
            }
        }

        public void BrowseShared3()
        {
            try
            {
                var result = BrowseForFile();
                if (result != null) SharedPath3 = result;
            }
            catch
            {
            }
        }

        public void BrowseShared4()
        {
            try
            {
                var result = BrowseForFile();
                if (result != null) SharedPath4 = result;
            }
            catch
            {
            }
        }

        public void BrowseShared5()
        {
            try
            {
                var result = BrowseForFile();
                if (result != null) SharedPath5 = result;
            }
            catch
            {
            }
        }

        public void BrowseShared6()
        {
            try
            {
                var result = BrowseForFile();
                if (result != null) SharedPath6 = result;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the current flags and paths with ApplicationData.SerializeXml under
        /// ConfigFileName. Any failure is reported to the user in a message box and nothing is
        /// saved.
        /// </summary>
        public void Persist()
        {
            try
            {
                // The folder created here comes from the no-argument ApplicationData call, not
                // from PersonalPath. When IsWallPlus is false, the constructor default pointed
                // PersonalPath at the configurations subfolder instead.
                var personalDir = ApplicationData.GetApplicationDataAndToolFolder();
                if (!Directory.Exists(personalDir)) Directory.CreateDirectory(personalDir);
                // Only the main shared folder is created, and only when Shared is on. If
                // SharedPath is still empty, Directory.CreateDirectory throws ArgumentException,
                // which reaches the catch below before serialization.
                if (Shared)
                {
                    var sharedDir = SharedPath;
                    if (!Directory.Exists(sharedDir)) Directory.CreateDirectory(sharedDir);
                }

                // Serializes the whole object. The flags and paths are written, and the XmlIgnore
                // command properties are left out.
                ApplicationData.SerializeXml(this, ConfigFileName);
            }
            catch (System.Exception ex)
            {
                // Shows the exception text after a fixed prefix. A personal folder already created
                // above is left in place.
                System.Windows.Forms.MessageBox.Show("The settings could not be saved: " + ex.Message);
            }
        }

        public static ConfigurationPathConfig GetSettings(bool initalizeIfEmpty = true)
        {
            try
            {
                // Any exception while reading is swallowed. A result that is null or not a
                // ConfigurationPathConfig also falls through. So a missing file, an unreadable one
                // and one of the wrong type all lead to the fallback below.
                if (ApplicationData.DeserializeXml(typeof(ConfigurationPathConfig), ConfigFileName) is
                    ConfigurationPathConfig settings)
                    return settings;
            }
            catch
            {
            }

            // With the default of true, callers always get an object, built with constructor
            // defaults when nothing usable was read. Passing false makes that case return null, so
            // a caller can tell it apart.
            if (initalizeIfEmpty)
                return new ConfigurationPathConfig();
            return null;
        }

        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(name));
        }

        private string BrowseForFile()
        {
            // Shows a folder picker rather than a file dialog, so the value returned is a
            // directory path.
            var saveFileDialog = new FolderBrowserDialog();
            var result = saveFileDialog.ShowDialog();
            // SelectedPath is returned only on OK. Cancel or closing the dialog gives null, which
            // every Browse method treats as no change.
            if (result == DialogResult.OK) return saveFileDialog.SelectedPath;
            return null;
        }
    }
}
