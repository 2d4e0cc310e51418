/*
 * Describes one component for XmlSerializer: scalar properties become attributes, and the two
 * child objects become the Transformations element and then the Processings element, in the order
 * fixed by Order. The serializer skips three properties: ParsedBeam and CornerPoints carry model
 * data in memory only, and ProcessingQualitySpecified decides whether ProcessingQuality is
 * written.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using MideLia.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using MideLia.GeometryAnalyzer.ValueObjects;

namespace BTLxXml
{
    /// <summary>
    /// A component of the project (a part or a composite): its numbers, names, sizes in millimetres, placements and processings. ParsedBeam and CornerPoints keep the model data the part was made from and are not written.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class ComponentType
    {
        /// <summary>
        /// A null Transformations or Processings is left out of the output rather than written as
        /// an empty element.
        /// </summary>
        [XmlElement(Order = 0)]
        public ComponentTypeTransformations Transformations { get; set; }

        [XmlElement(Order = 1)]
        public ComponentTypeProcessings Processings { get; set; }

        /// <summary>
        /// Unlike the strings, SingleMemberNumber, Layer, UID, Length, Height and Width are value
        /// types and are always written, as 0 when never set.
        /// </summary>
        [XmlAttribute]
        public uint SingleMemberNumber { get; set; }

        /// <summary>
        /// String attributes left null are not written at all.
        /// </summary>
        [XmlAttribute]
        public string AssemblyNumber { get; set; }

        [XmlAttribute]
        public string Designation { get; set; }

        [XmlAttribute]
        public string Annotation { get; set; }

        [XmlAttribute]
        public string Storey { get; set; }

        [XmlAttribute]
        public string StoreyType { get; set; }

        [XmlAttribute]
        public string Group { get; set; }

        [XmlAttribute]
        public string Package { get; set; }

        [XmlAttribute]
        public string Material { get; set; }

        [XmlAttribute]
        public string TimberGrade { get; set; }

        [XmlAttribute]
        public string QualityGrade { get; set; }

        [XmlAttribute]
        public string ElementNumber { get; set; }

        [XmlAttribute]
        public int Layer { get; set; }

        [XmlAttribute]
        public string ModuleNumber { get; set; }

        [XmlAttribute]
        public int UID { get; set; }

        [XmlAttribute]
        public double Length { get; set; }

        [XmlAttribute]
        public double Height { get; set; }

        [XmlAttribute]
        public double Width { get; set; }

        [XmlAttribute]
        public ProcessingQualityType ProcessingQuality { get; set; }

        /// <summary>
        /// False by default, so ProcessingQuality is omitted unless this is set true; reading a
        /// file sets it true only when the attribute is present.
        /// </summary>
        [XmlIgnore]
        public bool ProcessingQualitySpecified { get; set; }

        [XmlIgnore]
        public IParsedBeamWithCuts ParsedBeam { get; set; }

        [XmlIgnore]
        public BoxCornerPoints CornerPoints { get; set; }
    }
}
