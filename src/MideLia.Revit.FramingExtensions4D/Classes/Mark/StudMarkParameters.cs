using System.Collections.Generic;
using System.Xml.Serialization;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace MideLia.Revit.FramingExtensions4D.Classes.Mark
{
    /// <summary>
    /// The mark values of one stud type, one entry of MarkConfig.StudsMarkParameters, with the
    /// context they were set for: the framing string of the tool, the framing layer, the host link
    /// framing type and the configuration type (filled by MarkConfig on load and save).
    /// </summary>
    public class StudMarkParameters : MarkParameters
    {
        /// <summary>
        /// For the XML serializer and object initializers.
        /// </summary>
        public StudMarkParameters()
        {
        }

        public StudMarkParameters(StudType studType, MarkParameters markParameters)
        {
            StudsType = studType;
            markParameters?.CopyValuesTo(this);
        }

        public StudType StudsType { get; set; }

        public string Framing { get; set; }

        public string FramingLayer { get; set; }

        public string FrameHostLinkFramingType { get; set; }

        public ConfigurationType ConfigurationType { get; set; }

        /// <summary>
        /// Extra named values (for sheathing: the part detail and framing configurations). Only
        /// set at run time; a dictionary can't be written by the XML serializer, so it is left out
        /// of the file.
        /// </summary>
        [XmlIgnore]
        public Dictionary<string, string> AdditionalData { get; set; } = new Dictionary<string, string>();
    }
}
