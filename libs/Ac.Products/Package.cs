using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace Ac.Products
{
    /// <summary>
    /// A product package: its definition and the components it offers. The description is read
    /// from the file Package.xml beside the add-in assembly.
    /// </summary>
    public class Package
    {
        public const string FileName = "Package.xml";

        public PackageDefinition Definition { get; set; } = new PackageDefinition();

        [XmlArrayItem("Component")]
        public ComponentCollection Components { get; set; } = new ComponentCollection();

        /// <summary>
        /// Reads Package.xml from the folder of this assembly. Returns null when the file is
        /// missing or cannot be read.
        /// </summary>
        public static Package Load()
        {
            var folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            return Load(Path.Combine(folder ?? string.Empty, FileName));
        }

        /// <summary>
        /// Reads a package description from path; null when it is missing or unreadable.
        /// </summary>
        public static Package Load(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            try
            {
                using (var stream = File.OpenRead(path))
                {
                    return new XmlSerializer(typeof(Package)).Deserialize(stream) as Package;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
