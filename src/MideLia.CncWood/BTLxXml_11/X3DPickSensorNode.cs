using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// Base of the X3D pick sensors, which report picked geometry.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public abstract class X3DPickSensorNode : X3DChildNode
    {

    }
}
