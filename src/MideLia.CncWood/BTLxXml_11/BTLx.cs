using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// The root of a BTLx file (BTLx 1.1, namespace http://www.design2machine.com): its version, language, file history and project.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    [XmlRoot("BTLx", Namespace = "http://www.design2machine.com", IsNullable = false)]
    public class BTLx
    {
        [XmlAttribute]
        public string Version { get; set; } = "1.1";

        [XmlAttribute]
        public string Language { get; set; } = "en";

        [XmlElement(Order = 0)]
        public FileHistoryType FileHistory { get; set; }

        [XmlElement(Order = 1)]
        public ProjectType Project { get; set; }
    }
}
