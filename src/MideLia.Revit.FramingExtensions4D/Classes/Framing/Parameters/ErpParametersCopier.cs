/*
 * Copies parameter values from a frame's host element and the host's element type onto another
 * element. Each value is written under the source parameter's name with "FM " added in front. The
 * constructor fixes the source list once, and each Copy call reads the text, materials and
 * constraints groups from every source in that order.
 */
using System.Collections.Generic;
using MideLia.ElementUtils;
using MideLia.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using MideLia.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Parameters
{
    public class ErpParametersCopier
    {
        /// <summary>
        /// Starts empty, so a null host or null DirectFrameHost gives a copier whose Copy writes
        /// nothing.
        /// </summary>
        private readonly List<Element> _elementsToCopyFrom = new List<Element>();
        public ErpParametersCopier(FramingHost frameHost)
        {
            if (frameHost?.DirectFrameHost != null)
            {
                // The host is listed before its type, so when both have a parameter with the same
                // name, the type's value is the last one written to the target.
                _elementsToCopyFrom = new List<Element> { frameHost.DirectFrameHost };
                var elementType = frameHost.DirectFrameHost.GetElementType();
                if(elementType != null)
                {
                    _elementsToCopyFrom.Add(elementType);
                }
            }
        }

        public void Copy(Element copyToElement)
        {
            CopyFromGroup(copyToElement, BuiltInParameterGroup.PG_TEXT);
            CopyFromGroup(copyToElement, BuiltInParameterGroup.PG_MATERIALS);
            CopyFromGroup(copyToElement, BuiltInParameterGroup.PG_CONSTRAINTS);
        }
        private void CopyFromGroup(Element copyToElement, BuiltInParameterGroup parameterGroup)
        {
            if (_elementsToCopyFrom != null)
            {
                foreach (var element in _elementsToCopyFrom)
                {
                    var list = element.GetParameterNamesAndValuesInGroup(parameterGroup);
                    foreach (var parameter in list)
                    {
                        // For example, a source parameter "Mark" is written to the target's "FM
                        // Mark" parameter.
                        copyToElement.SetParameterValue("FM " + parameter.Name, parameter.Value);
                    }
                }
            }
        }
    }
}
