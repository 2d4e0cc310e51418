using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// X3D grouping node CADLayer, named by the BTLx schema.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class CADLayer : X3DGroupingNode
    {

    }
}
