/*
 * Holds a double cut's parameters for XmlSerializer as attributes of one element; the pairs
 * Angle1/Inclination1 and Angle2/Inclination2 are separate values, and no property has a Specified
 * switch, so each is written even when left 0.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Two saw cuts meeting at the end of the part (a V-shaped end).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class DoubleCutType : ProcessingBaseType
    {
        [XmlAttribute]
        public OrientationType Orientation { get; set; }

        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        [XmlAttribute]
        public double Angle1 { get; set; }

        [XmlAttribute]
        public double Inclination1 { get; set; }

        [XmlAttribute]
        public double Angle2 { get; set; }

        [XmlAttribute]
        public double Inclination2 { get; set; }

        [XmlAttribute]
        public RecessType Recess { get; set; }
    }
}
