using System.Xml.Serialization;

namespace Ac.Products
{
    /// <summary>
    /// One named setting of a product component, e.g. Key "AppGuid" or "ImageFileName".
    /// </summary>
    public class Parameter
    {
        [XmlAttribute]
        public string Key { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}
