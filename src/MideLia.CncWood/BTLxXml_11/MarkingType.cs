/*
 * Describes a marked line as XML attributes: its start point, angle, inclination, length and
 * width, plus a flag for whether the length is limited. Each double is written even at 0, because
 * no property here has a Specified partner.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A marked line on a side of the part.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class MarkingType : ProcessingBaseType
    {
        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        [XmlAttribute]
        public double Angle { get; set; }

        [XmlAttribute]
        public double Inclination { get; set; }

        [XmlAttribute]
        public double Length { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        [XmlAttribute]
        public BooleanType LengthLimited { get; set; }
    }
}
