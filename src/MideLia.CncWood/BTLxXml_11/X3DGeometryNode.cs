using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Base of the X3D geometry nodes (boxes, face sets, NURBS surfaces, texts).
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public abstract class X3DGeometryNode : X3DNode
    {

    }
}
