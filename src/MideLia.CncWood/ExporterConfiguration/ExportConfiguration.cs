using System;
using System.IO;
using System.Xml.Serialization;
using MideLia.CncUtils.Model.FileNamimg;
using MideLia.CncWood.ExporterConfiguration.Models;
using MideLia.ElementExtentions;
using MideLia.ElementExtentions.StorageClasses.CNC.DataClasses;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using MideLia.Utilities;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.CncWood.ExporterConfiguration
{
    /// <summary>
    /// One named CNC export configuration of the current machine type, saved as
    /// "&lt;name&gt;.xml" in Core.GetActiveConfigurationsLocation(). The other settings that belong to
    /// it (marking) are kept in the folder of the same name beside the file.
    /// </summary>
    public class ExportConfiguration : IConfiguration
    {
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
        /// The advanced settings the frames are exported with: member names and the sheathing and
        /// siding trimmings.
        /// </summary>
        public AdvancedConfigVM AdvancedConfig { get; set; } = new AdvancedConfigVM();

        /// <summary>
        /// The machine type the configuration is used for (Core.SawType when it was loaded); it
        /// decides the file format and the export folder.
        /// </summary>
        [XmlIgnore]
        public CncType SawType { get; set; }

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
        /// Makes a loaded configuration usable for the current machine type (Core.SawType): parts
        /// missing from an older file are filled with their defaults and the machine type is set.
        /// The same instance is returned, or a new one when config is null.
        /// </summary>
        public static ExportConfiguration ManageConfigBySaw(ExportConfiguration config)
        {
            config = config ?? new ExportConfiguration();
            config.SawType = Core.SawType;
            config.AdvancedConfig = config.AdvancedConfig ?? new AdvancedConfigVM();
            config.ProjectInfo = config.ProjectInfo ?? new ProjectInfoConfig();
            config.FrameElementsConfig = config.FrameElementsConfig ?? new FrameElementsConfig();
            config.AssemblyStationConfig = config.AssemblyStationConfig ?? new AssemblyStationConfig();
            config.ExportPersistanceLocation = config.ExportPersistanceLocation ?? new ExportPersistanceLocationConfig();
            return config;
        }

        /// <summary>
        /// The folder of this configuration's other settings: the configuration name under the
        /// machine type's configurations folder.
        /// </summary>
        public string GetDirectoryByConfigName()
        {
            return Path.Combine(Core.GetActiveConfigurationsLocation(), ConfigurationName);
        }

        /// <summary>
        /// Saves the configuration under the given name into the machine type's configurations
        /// folder.
        /// </summary>
        public void Persist(string configurationName)
        {
            Persist(configurationName, Core.GetActiveConfigurationsLocation());
        }

        /// <summary>
        /// Saves the configuration under the given name as "&lt;name&gt;.xml" in the given folder,
        /// creating the folder.
        /// </summary>
        public void Persist(string configurationName, string folder)
        {
            ConfigurationName = configurationName;
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            Serializer.SerializeXml(this, Path.Combine(folder, configurationName + ".xml"));
        }

        public override string ToString()
        {
            return ConfigurationName;
        }
    }
}
