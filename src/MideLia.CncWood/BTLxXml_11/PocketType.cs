/*
 * Stores a pocket as XML attributes: where it starts and how deep, its angle and inclination, its
 * length, width and internal angle, and one tilt for each side face. Every value is a double, so
 * XmlSerializer writes each one even when left at 0.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A pocket with tilted side faces.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class PocketType : ProcessingBaseType
    {
        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        [XmlAttribute]
        public double StartDepth { get; set; }

        [XmlAttribute]
        public double Angle { get; set; }

        [XmlAttribute]
        public double Inclination { get; set; }

        [XmlAttribute]
        public double Length { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        [XmlAttribute]
        public double InternalAngle { get; set; }

        /// <summary>
        /// The four tilts are named after the reference, end, opposite and start sides, and each is
        /// a separate attribute that can differ from the others.
        /// </summary>
        [XmlAttribute]
        public double TiltRefSide { get; set; }

        [XmlAttribute]
        public double TiltEndSide { get; set; }

        [XmlAttribute]
        public double TiltOppSide { get; set; }

        [XmlAttribute]
        public double TiltStartSide { get; set; }
    }
}
