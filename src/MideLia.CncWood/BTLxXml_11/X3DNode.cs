using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Base of every X3D node of the BTLx schema (BTLx carries part shapes as X3D): DEF names a node, USE refers to a named one.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public abstract class X3DNode
    {
        [XmlAttribute]
        public string DEF { get; set; }

        [XmlAttribute]
        public string USE { get; set; }
    }
}
