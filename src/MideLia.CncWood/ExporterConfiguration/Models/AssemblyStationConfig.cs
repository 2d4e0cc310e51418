using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MideLia.CncWood.ExporterConfiguration.Models
{
    /// <summary>
    /// How frames are joined into one file for the assembly station: hosts with the same value of
    /// the chosen host parameter share a file; empty writes a file a host.
    /// </summary>
    public class AssemblyStationConfig
    {
        public string JoinedFileNameParameter { get; set; } = "";

        [XmlIgnore]
        public Document Doc { get; set; }

        [XmlIgnore]
        public List<string> AvailableFileJoinedFileNameParameters { get; set; } = new List<string>();

        /// <summary>
        /// Offers the parameters of the walls of the document, the hosts that are framed.
        /// </summary>
        public void FillAvailableFileJoinedFileNameParameters(Document doc)
        {
            AvailableFileJoinedFileNameParameters = ParameterNames.OfCategory(doc, BuiltInCategory.OST_Walls);
        }
    }
}
