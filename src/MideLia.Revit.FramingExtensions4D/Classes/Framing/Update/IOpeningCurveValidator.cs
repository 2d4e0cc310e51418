/*
 * Internal check of whether a curve is valid for framing.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update
{
	internal interface IOpeningCurveValidator
	{
		bool IsCurveValidForFrame(Curve c);
	}
}
