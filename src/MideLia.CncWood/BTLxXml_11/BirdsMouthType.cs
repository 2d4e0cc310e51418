/*
 * Holds the parameters of one birds mouth processing for XmlSerializer, which writes every
 * property as an XML attribute of the processing element in the BTLx namespace.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A birds mouth notch, as where a rafter sits on a plate.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class BirdsMouthType : ProcessingBaseType
    {
        /// <summary>
        /// Every double here is a value type with no Specified switch, so an unset one is still
        /// written, as 0.
        /// </summary>
        [XmlAttribute]
        public OrientationType Orientation { get; set; }

        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        [XmlAttribute]
        public double StartDepth { get; set; }

        [XmlAttribute]
        public double Angle { get; set; }

        [XmlAttribute]
        public double Inclination1 { get; set; }

        [XmlAttribute]
        public double Inclination2 { get; set; }

        [XmlAttribute]
        public double Depth { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        [XmlAttribute]
        public double HeightCounterPart { get; set; }

        [XmlAttribute]
        public double WidthCounterPart { get; set; }

        /// <summary>
        /// Written as "no" or "yes"; an unset flag takes the first enum member, so it serializes as
        /// "no".
        /// </summary>
        [XmlAttribute]
        public BooleanType RafterNailHole { get; set; }

        [XmlAttribute]
        public RecessType Recess { get; set; }
    }
}
