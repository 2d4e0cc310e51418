using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// An arc segment of a contour, from the previous point through PointOnArc to EndPoint.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class ArcType : LineType
    {
        [XmlElement(Order = 0)]
        public PointType PointOnArc { get; set; }
    }
}
