using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// The project of a BTLx file and its parts.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class ProjectType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Number { get; set; }

        [XmlElement(Order = 0)]
        public ProjectTypeParts Parts { get; set; }
    }
}
