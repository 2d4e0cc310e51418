using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// A processing of the BTLx schema that this export does not produce; it is named so the processing list can be read back.
    /// </summary>
    [Serializable]
    [XmlType(Namespace = "http://www.design2machine.com")]
    public class SphereType : ProcessingBaseType
    {

    }
}
