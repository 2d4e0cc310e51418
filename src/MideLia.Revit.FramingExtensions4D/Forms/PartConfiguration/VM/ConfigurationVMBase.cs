using System.IO;
using MideLia.Repository.Configuration.Interfaces;
using MideLia.Utilities;
using MideLia.Utilities.SerializationUtils;

namespace MideLia.Revit.FramingExtensions4D.Forms.PartConfiguration.VM
{
    /// <summary>
    /// What the stored part and sheathing configurations share: their identity and name, and
    /// their keeping as an XML file named after the configuration.
    /// </summary>
    public abstract class ConfigurationVMBase : IXmlConfiguration
    {
        public string GUID { get; set; } = string.Empty;

        public string ConfigurationName { get; set; } = string.Empty;

        public bool IsPedefinedConfig { get; set; }

        /// <summary>
        /// Writes the configuration to "&lt;name&gt;.xml" in folder, creating the folder when missing.
        /// </summary>
        protected void PersistTo(string folder)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            Serializer.SerializeXml(this, Path.Combine(folder, StringUtils.PrepareFileName(ConfigurationName) + ".xml"));
        }

        public override string ToString()
        {
            return ConfigurationName ?? string.Empty;
        }
    }
}
