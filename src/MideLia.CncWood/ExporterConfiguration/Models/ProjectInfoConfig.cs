using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MideLia.CncWood.ExporterConfiguration.Models
{
    /// <summary>
    /// Which project information parameters hold the project name and the object number written
    /// into the CNC files, and how header yes/no values are written.
    /// </summary>
    public class ProjectInfoConfig
    {
        public string ProjectNameParameter { get; set; }

        public string ObjectNumberParameter { get; set; }

        public FrameElementHeaderValueType HeaderBooleanValue { get; set; } = FrameElementHeaderValueType.ZeroNumber;

        /// <summary>
        /// The names the window offers for both parameters.
        /// </summary>
        [XmlIgnore]
        public List<string> AvailableParameters { get; set; } = new List<string>();

        /// <summary>
        /// The ways header yes/no values can be written, offered by the window.
        /// </summary>
        [XmlIgnore]
        public Array AvailableHeaderBooleanValues => Enum.GetValues(typeof(FrameElementHeaderValueType));

        /// <summary>
        /// Offers the parameters of the document's project information, sorted by name.
        /// </summary>
        public void FillAvailableParametersFromProjectInfo(Document doc)
        {
            AvailableParameters = ParameterNames.Of(new Element[] { doc?.ProjectInformation });
        }

        /// <summary>
        /// The text value of the named project information parameter, or null when it is not set
        /// or not found.
        /// </summary>
        public static string ReadValue(Document doc, string parameterName)
        {
            if (doc?.ProjectInformation == null || string.IsNullOrWhiteSpace(parameterName))
            {
                return null;
            }

            var parameter = doc.ProjectInformation.LookupParameter(parameterName);
            if (parameter == null)
            {
                return null;
            }

            return parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
        }
    }
}
