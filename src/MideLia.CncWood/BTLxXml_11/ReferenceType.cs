using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// One placement of a component, named by its GUID.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class ReferenceType
    {
        [XmlAttribute]
        public string GUID { get; set; }

        [XmlElement(Order = 0)]
        public CoordinateSystemType Position { get; set; }
    }
}
