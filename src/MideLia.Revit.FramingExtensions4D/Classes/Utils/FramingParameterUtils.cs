using Autodesk.Revit.DB;
using MideLia.ElementUtils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// Writes the framing family parameters. A framing family that does not have the parameter is
    /// left as it is (not every family carries every framing parameter).
    /// </summary>
    public static class FramingParameterUtils
    {
        /// <summary>
        /// Sets the instance parameter with the name; bool values become 1/0 and enums their number.
        /// False when the element has no such parameter or it cannot take the value.
        /// </summary>
        public static bool SetParameterValue(Element element, string name, object value)
        {
            if (element == null || string.IsNullOrEmpty(name))
            {
                return false;
            }
            return element.SetParameterValue(name, value);
        }
    }
}
