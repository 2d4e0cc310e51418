using System.Xml.Serialization;

namespace Ac.Products
{
    /// <summary>
    /// One program of a product package, identified by its Id (a GUID string), with its
    /// parameters.
    /// </summary>
    public class Component
    {
        [XmlAttribute]
        public string Id { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlArrayItem("Parameter")]
        public ParameterList Parameters { get; set; } = new ParameterList();
    }
}
