using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BTLxXml
{
    /// <summary>
    /// The contour of a free contour cut and the depth it is cut to.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.design2machine.com")]
    public class FreeContourTypeContour : SimpleContourType
    {
        [XmlAttribute]
        public double Depth { get; set; }

        [XmlAttribute]
        public BooleanType DepthBounded { get; set; }
    }
}
