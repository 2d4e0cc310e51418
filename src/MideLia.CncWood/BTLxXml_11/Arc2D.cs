using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// X3D geometry node Arc2D, named by the BTLx schema.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class Arc2D : X3DGeometryNode
    {

    }
}
