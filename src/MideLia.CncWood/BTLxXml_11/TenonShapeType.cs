using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Shape of the corners of tenons and mortises.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public enum TenonShapeType
    {
        automatic,
        square,
        round,
        rounded,
        radius
    }
}
