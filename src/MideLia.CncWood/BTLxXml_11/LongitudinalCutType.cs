/*
 * Carries a saw cut along the part as XML attributes written beside the inherited processing
 * attributes. The start position, inclination and depth are plain doubles, written even when 0,
 * and three flags say whether the start, end and depth are limited.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A saw cut along the part.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class LongitudinalCutType : ProcessingBaseType
    {
        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        [XmlAttribute]
        public double Inclination { get; set; }

        [XmlAttribute]
        public double Depth { get; set; }

        [XmlAttribute]
        public BooleanType StartLimited { get; set; }

        [XmlAttribute]
        public BooleanType EndLimited { get; set; }

        [XmlAttribute]
        public BooleanType DepthLimited { get; set; }

        /// <summary>
        /// Left unset, Recess serializes as automatic, the first member of RecessType.
        /// </summary>
        [XmlAttribute]
        public RecessType Recess { get; set; }
    }
}
