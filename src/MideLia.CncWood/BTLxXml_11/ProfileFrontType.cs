/*
 * Describes a profiled end as XML attributes: the end it is oriented to, a start position and
 * three rotations, the depth, two radii and an arc shape.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A profiled end of the part.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class ProfileFrontType : ProcessingBaseType
    {
        /// <summary>
        /// Left unset, Orientation serializes as start, the first member of OrientationType.
        /// </summary>
        [XmlAttribute]
        public OrientationType Orientation { get; set; }

        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartRotation { get; set; }

        [XmlAttribute]
        public double Rotation1 { get; set; }

        [XmlAttribute]
        public double Rotation2 { get; set; }

        [XmlAttribute]
        public double Depth { get; set; }

        /// <summary>
        /// Radius1 and Radius2 are both written even when 0, because no Specified flag guards them.
        /// </summary>
        [XmlAttribute]
        public double Radius1 { get; set; }

        [XmlAttribute]
        public double Radius2 { get; set; }

        [XmlAttribute]
        public ArcShapeType ArcShape { get; set; }
    }
}
