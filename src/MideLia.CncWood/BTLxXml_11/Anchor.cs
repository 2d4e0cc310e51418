using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// X3D grouping node Anchor, named by the BTLx schema.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class Anchor : X3DGroupingNode
    {

    }
}
