/*
 * Carries a ridge or valley cut as XML attributes: its start point and depth, one inclination for
 * each of the two faces, flags for whether the start and end are limited, and the recess mode.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A longitudinal cut with two inclined faces, as on a ridge or valley member.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class RidgeValleyCutType : ProcessingBaseType
    {
        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        [XmlAttribute]
        public double StartDepth { get; set; }

        /// <summary>
        /// The two inclinations are independent attributes, so the two faces may be set to
        /// different values.
        /// </summary>
        [XmlAttribute]
        public double InclinationRefSide { get; set; }

        [XmlAttribute]
        public double InclinationOppSide { get; set; }

        [XmlAttribute]
        public BooleanType StartLimited { get; set; }

        [XmlAttribute]
        public BooleanType EndLimited { get; set; }

        /// <summary>
        /// Left unset, Recess serializes as automatic.
        /// </summary>
        [XmlAttribute]
        public RecessType Recess { get; set; }
    }
}
