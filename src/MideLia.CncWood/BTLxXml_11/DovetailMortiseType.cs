/*
 * Carries a dovetail mortise's position, size and shape as XML attributes for XmlSerializer; only
 * ConeAngle is optional, switched by ConeAngleSpecified, while every other attribute is written on
 * each save.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A dovetail mortise in the part.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class DovetailMortiseType : ProcessingBaseType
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
        public double Depth { get; set; }

        [XmlAttribute]
        public double ConeAngle { get; set; }

        /// <summary>
        /// False by default, which drops ConeAngle from the output even when it holds a value; set
        /// it true together with ConeAngle to write it.
        /// </summary>
        [XmlIgnore]
        public bool ConeAngleSpecified { get; set; }

        /// <summary>
        /// An unset value serializes as "limited", the first member of LimitationTopType.
        /// </summary>
        [XmlAttribute]
        public LimitationTopType LimitationTop { get; set; }

        /// <summary>
        /// Written as "no" unless set, since no is the first member of BooleanType.
        /// </summary>
        [XmlAttribute]
        public BooleanType LengthLimitedBottom { get; set; }

        [XmlAttribute]
        public TenonShapeType Shape { get; set; }

        [XmlAttribute]
        public double ShapeRadius { get; set; }

        [XmlAttribute]
        public double StartOffset { get; set; }

        [XmlAttribute]
        public double EndOffset { get; set; }
    }
}
