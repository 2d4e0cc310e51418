/*
 * Carries one drilled hole's start, direction, depth and diameter as XML attributes for
 * XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A drilled hole.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class DrillingType : ProcessingBaseType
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
        public double Depth { get; set; }

        [XmlAttribute]
        public double Diameter { get; set; }

        /// <summary>
        /// Defaults to "no"; Depth is still written either way, since no property here has a
        /// Specified switch.
        /// </summary>
        [XmlAttribute]
        public BooleanType DepthLimited { get; set; }
    }
}
