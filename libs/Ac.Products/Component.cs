using System.Xml.Serialization;

namespace Ac.Products
{
    /// <summary>
    /// One program of a product package, identified by Definition.Id (a GUID string), with the
    /// name and version shown to the user and its parameters.
    /// </summary>
    public class Component
    {
        public ComponentDefinition Definition { get; set; } = new ComponentDefinition();

        /// <summary>
        /// The name shown to the user, e.g. in window titles.
        /// </summary>
        [XmlAttribute]
        public string DisplayName { get; set; }

        [XmlAttribute]
        public string DisplayVersion { get; set; }

        [XmlArrayItem("Parameter")]
        public ParameterList Parameters { get; set; } = new ParameterList();
    }
}
