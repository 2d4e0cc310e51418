using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Base of the X3D nodes that may be children of a grouping node.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public abstract class X3DChildNode : X3DNode
    {

    }
}
