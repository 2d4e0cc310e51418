/*
 * Writes text on a side of the part. Its position, angle, inclination, height, automatic-height
 * flag and alignments are attributes, and the text itself goes into child elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Text written on a side of the part.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class TextType : ProcessingBaseType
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
        public double TextHeight { get; set; }

        [XmlAttribute]
        public BooleanType TextHeightAuto { get; set; }

        [XmlAttribute]
        public AlignmentVerticalType AlignmentVertical { get; set; }

        [XmlAttribute]
        public AlignmentHorizontalType AlignmentHorizontal { get; set; }

        /// <summary>
        /// AlignmentMultiline uses the same AlignmentHorizontalType values as AlignmentHorizontal.
        /// </summary>
        [XmlAttribute]
        public AlignmentHorizontalType AlignmentMultiline { get; set; }

        /// <summary>
        /// Each string becomes its own Text element with no wrapping element, and an empty list
        /// writes no Text elements at all. The initializer keeps the list non-null when nothing is
        /// added.
        /// </summary>
        [XmlElement("Text", Order = 0)]
        public List<string> Text { get; set; } = new List<string>();
    }
}
