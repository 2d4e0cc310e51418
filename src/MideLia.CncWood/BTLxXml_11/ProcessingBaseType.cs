using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MideLia.GeometryAnalyzer.GeometryParsers.CutParsing.CutTypes;

namespace BTLxXml
{
    /// <summary>
    /// What every processing has: its name, whether and in which order it is done, the reference side it is measured on. ProcessedCut is the model cut it was made from and is not written.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public abstract class ProcessingBaseType
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public BooleanType Process { get; set; }

        [XmlAttribute]
        public int Priority { get; set; }

        [XmlAttribute]
        public int ProcessID { get; set; }

        [XmlAttribute]
        public uint ReferencePlaneID { get; set; }

        [XmlAttribute]
        public ProcessingQualityType ProcessingQuality { get; set; }

        [XmlIgnore]
        public ICut ProcessedCut { get; set; }
    }
}
