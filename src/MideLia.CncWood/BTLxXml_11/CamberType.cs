using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// The camber of a part, measured on one reference side.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class CamberType
    {
        [XmlAttribute]
        public uint ReferenceSide { get; set; }

        [XmlAttribute]
        public double Camber { get; set; }
    }
}
