using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// How a dovetail mortise is closed at the top.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public enum LimitationTopType
    {
        limited,
        unlimited,
        pocket
    }
}
