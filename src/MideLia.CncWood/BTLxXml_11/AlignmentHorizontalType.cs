using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Horizontal alignment of a text processing.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public enum AlignmentHorizontalType
    {
        left,
        center,
        right
    }
}
