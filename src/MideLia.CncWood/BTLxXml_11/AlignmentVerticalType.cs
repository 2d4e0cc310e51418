using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Vertical alignment of a text processing.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public enum AlignmentVerticalType
    {
        bottom,
        center,
        top
    }
}
