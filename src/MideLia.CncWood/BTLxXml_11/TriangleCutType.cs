/*
 * Describes a triangular cut as XML attributes: a start point and depth, the two face normals
 * split into X, Y and Z components, and the recess mode.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A triangular cut given by the normals of its two faces.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class TriangleCutType : ProcessingBaseType
    {
        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        [XmlAttribute]
        public double StartDepth { get; set; }

        /// <summary>
        /// Each normal is stored as three separate double attributes. Nothing here groups or
        /// normalises them, so the components are written exactly as they were set.
        /// </summary>
        [XmlAttribute]
        public double Normal1X { get; set; }

        [XmlAttribute]
        public double Normal1Y { get; set; }

        [XmlAttribute]
        public double Normal1Z { get; set; }

        [XmlAttribute]
        public double Normal2X { get; set; }

        [XmlAttribute]
        public double Normal2Y { get; set; }

        [XmlAttribute]
        public double Normal2Z { get; set; }

        /// <summary>
        /// Left unset, Recess serializes as automatic, the first member of RecessType.
        /// </summary>
        [XmlAttribute]
        public RecessType Recess { get; set; }
    }
}
