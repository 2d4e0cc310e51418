/*
 * Records the exporting program, computer, user, file name and time as string attributes for
 * XmlSerializer.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Which program wrote the file, where, by whom and when.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class InitialExportProgramType
    {
        [XmlAttribute]
        public string CompanyName { get; set; }

        [XmlAttribute]
        public string ProgramName { get; set; }

        [XmlAttribute]
        public string ProgramVersion { get; set; }

        [XmlAttribute]
        public string ComputerName { get; set; }

        [XmlAttribute]
        public string UserName { get; set; }

        [XmlAttribute]
        public string FileName { get; set; }

        /// <summary>
        /// Date and Time are plain strings, so the serializer writes them exactly as given and
        /// applies no date format; any formatting must be done by whoever fills them.
        /// </summary>
        [XmlAttribute]
        public string Date { get; set; }

        [XmlAttribute]
        public string Time { get; set; }

        [XmlAttribute]
        public string Comment { get; set; }
    }
}
