/*
 * Base for dimensioning settings objects, each stored as its own XML file. The files live in the
 * folder that GLOBAL_PARAMETERS.GetDimensioningConfigPath returns and are named after the
 * configuration.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using MideLia.Utilities;
using AppDomainUtils = MideLia.Utilities.AppDomainUtils;
using MideLia.Revit.WPFStyles.Base;
using System.Windows;
using System.Windows.Media.Media3D;
using System.Windows.Input.StylusPlugIns;

namespace MideLia.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class SettingsVMBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each new instance gets a fresh GUID. Neither the GUID setter nor the ConfigurationName
        /// setter raises PropertyChanged.
        /// </summary>
        private string _GUID = Guid.NewGuid().ToString();
        public string GUID
        {
            get => this._GUID;
            set
            {
                this._GUID = value;
            }
        }

        private string _configurationName = "";
        public string ConfigurationName
        {
            get { return _configurationName; }
            set
            {
                _configurationName = value;
            }
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public SettingsVMBase()
            {
            }

        /// <summary>
        /// Writes to name.xml in that folder, or to ConfigurationName.xml when name is blank,
        /// creating the folder first. If both are blank, the file is named ".xml". Any exception is
        /// caught and nothing is reported.
        /// </summary>
        public void Persist(string name = "")
        {
            try
            {
                var path = GLOBAL_PARAMETERS.GetDimensioningConfigPath();
                if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                if (String.IsNullOrWhiteSpace(name))
                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, ConfigurationName + ".xml"));
                else
                    AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, name + ".xml"));
                
                
            }
            catch
            {
            }
        }


    }
}
