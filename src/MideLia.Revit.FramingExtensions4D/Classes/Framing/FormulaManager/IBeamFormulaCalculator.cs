/*
 * Contract for calculating formulas on a beam element, for both ends unless one end is requested.
 */
using Autodesk.Revit.DB;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.FormulaManager
{
	public interface IBeamFormulaCalculator
	{
		void Calculate(Element beam, CalculateFormulasForEnds calculateEnds = CalculateFormulasForEnds.Both);
	}
}
