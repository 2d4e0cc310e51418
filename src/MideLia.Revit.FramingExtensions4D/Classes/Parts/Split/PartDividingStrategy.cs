/*
 * Interface for strategies that produce the splitting curves that divide a part.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split
{
	public interface PartDividingStrategy
	{
		List<SplittingCurve> GenerateDivisionCurves(Part part);

	}
}
