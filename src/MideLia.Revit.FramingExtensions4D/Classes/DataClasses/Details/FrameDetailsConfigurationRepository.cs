using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MideLia.Utilities;
using MideLia.Utilities.AppDomainUtils;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// The stored details configurations: one "*.xml" file each in the details configuration
    /// folder of the current unit system, which the frame details configuration window saves.
    /// </summary>
    public class FrameDetailsConfigurationRepository
    {
        private const string FolderName = "FrameDetails";

        private FrameDetailsConfigurationRepository()
        {
            Configurations = new List<FrameDetailsConfiguration>();
            string folder = GetPath();
            if (!Directory.Exists(folder))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(folder, "*.xml").OrderBy(x => x, StringComparer.OrdinalIgnoreCase))
            {
                if (Serializer.DeserializeXml(typeof(FrameDetailsConfiguration), file, true, true) is FrameDetailsConfiguration configuration)
                {
                    configuration.InitTabs();
                    Configurations.Add(configuration);
                }
            }
        }

        public List<FrameDetailsConfiguration> Configurations { get; }

        /// <summary>
        /// The repository with the configurations read from the folder.
        /// </summary>
        public static FrameDetailsConfigurationRepository GetRepository()
        {
            return new FrameDetailsConfigurationRepository();
        }

        public static string GetPath(bool createIfNotExist = false)
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder(Path.Combine(GLOBAL_PARAMETERS.CONF_PREFIX, FolderName), createIfNotExist);
        }

        /// <summary>
        /// The configuration of that name, or null.
        /// </summary>
        public FrameDetailsConfiguration GetConfiguration(string name)
        {
            return Configurations.FirstOrDefault(x => x.ConfigurationName == name);
        }

        /// <summary>
        /// Writes the configuration to "&lt;name&gt;.xml" in the folder, creating the folder when
        /// missing; a configuration of that name is replaced.
        /// </summary>
        public static void Persist(FrameDetailsConfiguration configuration)
        {
            Serializer.SerializeXml(configuration, GetFile(configuration.ConfigurationName, true));
        }

        /// <summary>
        /// The file "&lt;name&gt;.xml" of the folder that holds the configuration of that name.
        /// </summary>
        public static string GetFile(string name, bool createIfNotExist = false)
        {
            return Path.Combine(GetPath(createIfNotExist), StringUtils.PrepareFileName(name) + ".xml");
        }
    }
}
