/*
 * Carries a lap's orientation, start point, angles, and its length, width and depth as XML
 * attributes for XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A lap joint cut into the part.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class LapType : ProcessingBaseType
    {
        [XmlAttribute]
        public OrientationType Orientation { get; set; }

        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        [XmlAttribute]
        public double Angle { get; set; }

        [XmlAttribute]
        public double Inclination { get; set; }

        /// <summary>
        /// Length, Width and Depth are written on each save, as 0 when unset; no property here can
        /// be left out of the element.
        /// </summary>
        [XmlAttribute]
        public double Length { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        [XmlAttribute]
        public double Depth { get; set; }
    }
}
