using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// The processings (cuts, drillings, markings, texts) of a component; the list is ProcessingsType1.Items.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ComponentTypeProcessings : ProcessingsType1
    {

    }
}
