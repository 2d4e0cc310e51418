using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// How carefully the machine works a processing or a part.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public enum ProcessingQualityType
    {
        automatic,
        visible,
        fast
    }
}
