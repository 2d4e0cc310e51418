using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A placement: origin and the X and Y axes; Z follows from them.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class CoordinateSystemType
    {
        [XmlElement(Order = 0)]
        public CoordinateType ReferencePoint { get; set; }

        [XmlElement(Order = 1)]
        public CoordinateType XVector { get; set; }

        [XmlElement(Order = 2)]
        public CoordinateType YVector { get; set; }
    }
}
