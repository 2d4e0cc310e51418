using System;
using System.IO;
using System.Xml.Serialization;
using MideLia.CncUtils.Model.FileNamimg;
using MideLia.CncWood.ExporterConfiguration.Models;
using MideLia.ElementExtentions;
using MideLia.Utilities;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.CncWood.ExporterConfiguration
{
    /// <summary>
    /// One named CNC export configuration of the current machine type. Each configuration is kept
    /// in its own folder under Core.GetActiveConfigurationsLocation(), named by the configuration.
    /// </summary>
    public class ExportConfiguration
    {
        public const string FileName = "ExportConfiguration.xml";

        public string GUID { get; set; } = Guid.NewGuid().ToString();

        public string ConfigurationName { get; set; } = "";

        /// <summary>
        /// True for the configuration made from the defaults when none existed.
        /// </summary>
        public bool IsPredefinedConfig { get; set; }

        public ProjectInfoConfig ProjectInfo { get; set; } = new ProjectInfoConfig();

        public FrameElementsConfig FrameElementsConfig { get; set; } = new FrameElementsConfig();

        public AssemblyStationConfig AssemblyStationConfig { get; set; } = new AssemblyStationConfig();

        public ExportPersistanceLocationConfig ExportPersistanceLocation { get; set; } = new ExportPersistanceLocationConfig();

        public FileNaming FileNamingConfig { get; set; }

        /// <summary>
        /// The editor of FileNamingConfig shown in the window; its result is copied back before
        /// saving.
        /// </summary>
        [XmlIgnore]
        public FileNamingViewModel FileNamingVm { get; set; }

        /// <summary>
        /// The document the configuration is used with; the project name and object number are
        /// read from it.
        /// </summary>
        [XmlIgnore]
        public DocumentContainer DocH { get; set; }

        /// <summary>
        /// The project name: the value of the project information parameter named in ProjectInfo.
        /// </summary>
        [XmlIgnore]
        public string ProjectNameValue => ProjectInfoConfig.ReadValue(DocH?.Doc, ProjectInfo?.ProjectNameParameter) ?? "";

        /// <summary>
        /// The object number: the value of the project information parameter named in ProjectInfo.
        /// </summary>
        [XmlIgnore]
        public string ObjectNumberValue => ProjectInfoConfig.ReadValue(DocH?.Doc, ProjectInfo?.ObjectNumberParameter) ?? "";

        /// <summary>
        /// Makes a loaded configuration usable for the current machine type: parts missing from an
        /// older file are filled with their defaults. The same instance is returned.
        /// </summary>
        public static ExportConfiguration ManageConfigBySaw(ExportConfiguration config)
        {
            if (config == null)
            {
                return new ExportConfiguration();
            }

            config.ProjectInfo = config.ProjectInfo ?? new ProjectInfoConfig();
            config.FrameElementsConfig = config.FrameElementsConfig ?? new FrameElementsConfig();
            config.AssemblyStationConfig = config.AssemblyStationConfig ?? new AssemblyStationConfig();
            config.ExportPersistanceLocation = config.ExportPersistanceLocation ?? new ExportPersistanceLocationConfig();
            return config;
        }

        /// <summary>
        /// The folder of this configuration: the configuration name under the machine type's
        /// configurations folder. Other settings of the configuration (marking) are kept in it.
        /// </summary>
        public string GetDirectoryByConfigName()
        {
            return Path.Combine(Core.GetActiveConfigurationsLocation(), ConfigurationName);
        }

        /// <summary>
        /// Saves the configuration under the given name into its folder, creating the folder.
        /// </summary>
        public void Persist(string configurationName)
        {
            ConfigurationName = configurationName;
            var directory = GetDirectoryByConfigName();
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            Serializer.SerializeXml(this, Path.Combine(directory, FileName));
        }

        /// <summary>
        /// Loads the configuration saved in the given folder; null when there is none or it can't
        /// be read.
        /// </summary>
        public static ExportConfiguration Load(string directory)
        {
            var path = Path.Combine(directory, FileName);
            if (!File.Exists(path))
            {
                return null;
            }

            return Serializer.DeserializeXml(typeof(ExportConfiguration), path, true, false) as ExportConfiguration;
        }

        public override string ToString()
        {
            return ConfigurationName;
        }
    }
}
