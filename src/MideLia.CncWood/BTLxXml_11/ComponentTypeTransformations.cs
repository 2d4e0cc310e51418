using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// The placements of a component in the project.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class ComponentTypeTransformations
    {
        [XmlElement("Transformation", Order = 0)]
        public List<ReferenceType> Transformation { get; set; } = new List<ReferenceType>();
    }
}
