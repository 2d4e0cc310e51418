/*
 * Holds a log house joint as flat XML attributes that XmlSerializer writes beside the inherited
 * processing attributes: a start position, where the laps sit, a depth and a length for each of
 * the two sides and two edges, and the arc settings. Every double except DepthSideLaps is written
 * even when left at 0.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// The joint of crossing logs, with laps on its four sides.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class LogHouseJointType : ProcessingBaseType
    {
        [XmlAttribute]
        public double StartX { get; set; }

        /// <summary>
        /// Left unset, LapPosition serializes as symmetric, the first member of LogLapPositionType.
        /// </summary>
        [XmlAttribute]
        public LogLapPositionType LapPosition { get; set; }

        [XmlAttribute]
        public double DepthRefSide { get; set; }

        [XmlAttribute]
        public double DepthOppSide { get; set; }

        [XmlAttribute]
        public double DepthRefEdge { get; set; }

        [XmlAttribute]
        public double DepthOppEdge { get; set; }

        [XmlAttribute]
        public double LengthRefSide { get; set; }

        [XmlAttribute]
        public double LengthOppSide { get; set; }

        [XmlAttribute]
        public double LengthRefEdge { get; set; }

        [XmlAttribute]
        public double LengthOppEdge { get; set; }

        /// <summary>
        /// XmlSerializer writes DepthSideLaps only when DepthSideLapsSpecified is true, and sets
        /// that flag when a file it reads carries the attribute. Setting the depth without also
        /// setting the flag drops it from the output.
        /// </summary>
        [XmlAttribute]
        public double DepthSideLaps { get; set; }

        [XmlIgnore]
        public bool DepthSideLapsSpecified { get; set; }

        [XmlAttribute]
        public BooleanType SideLapsLimited { get; set; }

        [XmlAttribute]
        public BooleanType Drillhole { get; set; }

        [XmlAttribute]
        public double ArcCenter { get; set; }

        [XmlAttribute]
        public double ArcDepth { get; set; }

        [XmlAttribute]
        public BooleanType ArcRefEdgeStart { get; set; }

        [XmlAttribute]
        public BooleanType ArcRefEdgeEnd { get; set; }

        [XmlAttribute]
        public BooleanType ArcOppEdgeStart { get; set; }

        [XmlAttribute]
        public BooleanType ArcOppEdgeEnd { get; set; }
    }
}
