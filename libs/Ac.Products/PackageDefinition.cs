using System.Xml.Serialization;

namespace Ac.Products
{
    /// <summary>
    /// Identification of a product package.
    /// </summary>
    public class PackageDefinition
    {
        [XmlAttribute]
        public string Id { get; set; }
    }
}
