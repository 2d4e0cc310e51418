using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Whether an arc processing bulges out of or into the part.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public enum ArcShapeType
    {
        convex,
        concave
    }
}
