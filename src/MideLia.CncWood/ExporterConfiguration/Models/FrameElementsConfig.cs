using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace MideLia.CncWood.ExporterConfiguration.Models
{
    /// <summary>
    /// How the members of a frame are exported: which cuts are processed, whether the frame is
    /// written flipped or rotated, and which member parameter splits the members into files.
    /// </summary>
    public class FrameElementsConfig
    {
        public bool ProcessLongitudinalCuts { get; set; } = true;

        public bool ExportRotated90Clocwise { get; set; }

        public bool ExportFlipped { get; set; }

        /// <summary>
        /// Members with different values of this parameter go to different files; empty keeps
        /// them together.
        /// </summary>
        public string ElementsFileSeparationParameter { get; set; } = "";

        [XmlIgnore]
        public Document Doc { get; set; }

        [XmlIgnore]
        public List<string> AvailableParametersForElementsFileSeparation { get; set; } = new List<string>();

        /// <summary>
        /// Offers the parameters of the structural framing members of the document.
        /// </summary>
        public void FillAvailableParametersForElementsFileSeparation(Document doc)
        {
            AvailableParametersForElementsFileSeparation = ParameterNames.OfCategory(doc, BuiltInCategory.OST_StructuralFraming);
        }
    }
}
