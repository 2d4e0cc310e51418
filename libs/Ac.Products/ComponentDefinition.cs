using System.Xml.Serialization;

namespace Ac.Products
{
    /// <summary>
    /// Identification of a product component.
    /// </summary>
    public class ComponentDefinition
    {
        [XmlAttribute]
        public string Id { get; set; }
    }
}
