using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// The history of the file: the program that first wrote it.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class FileHistoryType
    {
        [XmlElement(Order = 0)]
        public InitialExportProgramType InitialExportProgram { get; set; }
    }
}
