/*
 * Holds a mortise as XML attributes beside the inherited processing ones: its start point and
 * angle, the length, width and depth of the recess, and the shape of its corners.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A mortise (a rectangular recess) in the part.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class MortiseType : ProcessingBaseType
    {
        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        [XmlAttribute]
        public double Angle { get; set; }

        [XmlAttribute]
        public double Length { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        [XmlAttribute]
        public double Depth { get; set; }

        /// <summary>
        /// Left unset, Shape serializes as automatic, the first member of TenonShapeType.
        /// ShapeRadius is still written as its own attribute, as 0 if it was never set.
        /// </summary>
        [XmlAttribute]
        public double ShapeRadius { get; set; }

        [XmlAttribute]
        public TenonShapeType Shape { get; set; }
    }
}
