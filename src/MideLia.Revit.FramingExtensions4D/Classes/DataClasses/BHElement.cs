/*
 * Holds a B and an H dimension for a framing element; SetBHFromElement fills B through
 * FramingBeamUtils.GetB.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.DataClasses
{
    public class BHElement
    {
        public double B { get; set; }
        public double H { get; set; }

        public BHElement()
        {
        }

        public void SetBHFromElement(Element el)
        {
            B = FramingBeamUtils.GetB(el);
        }

    }
}
