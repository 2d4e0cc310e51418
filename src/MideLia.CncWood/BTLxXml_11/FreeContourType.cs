using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A cut along a free contour.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class FreeContourType : ProcessingBaseType
    {
        [XmlElement("Contour", Order = 0)]
        public FreeContourTypeContour Item { get; set; }
    }
}
