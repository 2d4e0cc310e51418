/*
 * Pairs a Revit Element with a KeyValue storage object in two public fields set by the
 * constructor, so both can be passed around as one item.
 */
using MideLia.ElementExtentions.StorageClasses;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util
{
    public class ElementAndKeyValue
    {
        public Element Element;
        public KeyValue KeyValue;

        public ElementAndKeyValue(Element element,
            KeyValue keyValue)
        {
            Element = element;
            KeyValue = keyValue;
        }
    }
}
