using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A straight segment of a contour, from the previous point to EndPoint.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class LineType
    {
        [XmlElement(Order = 0)]
        public PointType EndPoint { get; set; }
    }
}
