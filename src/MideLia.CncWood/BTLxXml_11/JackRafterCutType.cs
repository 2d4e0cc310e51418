/*
 * Carries a single saw cut's orientation, start point, depth, angle, inclination and recess as XML
 * attributes for XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A saw cut across the part at its start or end.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class JackRafterCutType : ProcessingBaseType
    {
        [XmlAttribute]
        public OrientationType Orientation { get; set; }

        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        /// <summary>
        /// StartDepth and the other doubles are always written, as 0 when never set, because none
        /// has a Specified switch.
        /// </summary>
        [XmlAttribute]
        public double StartDepth { get; set; }

        [XmlAttribute]
        public double Angle { get; set; }

        [XmlAttribute]
        public double Inclination { get; set; }

        [XmlAttribute]
        public RecessType Recess { get; set; }
    }
}
