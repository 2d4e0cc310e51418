using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MideLia.Utilities.AppDomainUtils;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Details
{
    /// <summary>
    /// The stored details configurations: one "*.xml" file each in the details configuration
    /// folder of the current unit system.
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

        public static string GetPath()
        {
            return ApplicationData.GetFolderInApplicationDataAndToolFolder(Path.Combine(GLOBAL_PARAMETERS.CONF_PREFIX, FolderName), false);
        }

        /// <summary>
        /// The configuration of that name, or null.
        /// </summary>
        public FrameDetailsConfiguration GetConfiguration(string name)
        {
            return Configurations.FirstOrDefault(x => x.Name == name);
        }
    }
}
