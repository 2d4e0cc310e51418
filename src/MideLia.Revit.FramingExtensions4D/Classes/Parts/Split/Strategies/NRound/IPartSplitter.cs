/*
 * Contract that splits a part along given curves and returns a PartMaker.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound
{
	public interface IPartSplitter
	{
		PartMaker Split(Part part, List<SplittingCurve> splitCurves);
	}
}
