/*
 * Contract for a per-element parameter value cache: the getter takes a value factory and reports
 * through an out flag whether the parameter exists, and the setter stores a value together with
 * that flag.
 */
using Autodesk.Revit.DB;
using System;

namespace MideLia.Revit.FramingExtensions4D.Classes.Utils
{
	public interface IElementCachedParameters
    {
		object GetCachedParameterValue(Element element, string parameterName, Func<object> factory, out bool parameterExists);

        void SetCachedParameterValue(Element element, string parameterName, object value, bool parameterExistsOnElement);
	}
}
