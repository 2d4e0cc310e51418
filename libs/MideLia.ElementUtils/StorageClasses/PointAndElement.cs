using Autodesk.Revit.DB;

namespace MideLia.ElementUtils.StorageClasses
{
    /// <summary>
    /// A point found on an element (e.g. where a line meets a beam), the element, and any extra
    /// value the finder attached (e.g. whether the element had to be lengthened to be met).
    /// </summary>
    public class PointAndElement
    {
        public PointAndElement(XYZ point, Element element = null, object lengthenedSpecialCase = null)
        {
            Point = point;
            Element = element;
            AdditionalData = lengthenedSpecialCase;
        }

        public XYZ Point { get; set; }

        public Element Element { get; set; }

        public object AdditionalData { get; set; }
    }
}
