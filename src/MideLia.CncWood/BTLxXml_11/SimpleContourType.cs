using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A contour: its start point and its line and arc segments in order.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(FreeContourTypeContour))]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class SimpleContourType
    {
        [XmlElement(Order = 0)]
        public PointType StartPoint { get; set; }

        [XmlElement("Line", typeof(LineType), Order = 1)]
        [XmlElement("Arc", typeof(ArcType), Order = 1)]
        public List<LineType> Items { get; set; } = new List<LineType>();
    }
}
