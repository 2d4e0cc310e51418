using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Where the laps of a log house joint sit along the joint.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public enum LogLapPositionType
    {
        symmetric,
        start,
        end
    }
}
