/*
 * Carries a hip or valley rafter notch as XML attributes for XmlSerializer, with separate angles
 * and counterpart widths for the reference edge and the opposite edge.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// The notch of a hip or valley rafter over a plate.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class HipValleyRafterNotchType : ProcessingBaseType
    {
        [XmlAttribute]
        public double StartX { get; set; }

        [XmlAttribute]
        public double StartY { get; set; }

        [XmlAttribute]
        public double StartDepth { get; set; }

        /// <summary>
        /// The RefEdge and OppEdge values are independent attributes; nothing here keeps them equal
        /// or related.
        /// </summary>
        [XmlAttribute]
        public double AngleRefEdge { get; set; }

        [XmlAttribute]
        public double AngleOppEdge { get; set; }

        [XmlAttribute]
        public double Inclination { get; set; }

        [XmlAttribute]
        public double WidthCounterPartRefEdge { get; set; }

        [XmlAttribute]
        public double WidthCounterPartOppEdge { get; set; }

        /// <summary>
        /// Written as "no" when left unset.
        /// </summary>
        [XmlAttribute]
        public BooleanType RafterNailHole { get; set; }

        [XmlAttribute]
        public RecessType Recess { get; set; }
    }
}
