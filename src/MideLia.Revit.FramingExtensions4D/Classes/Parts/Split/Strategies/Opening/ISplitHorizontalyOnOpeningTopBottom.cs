/*
 * Contract that produces a list of splitting curves from a parameterless Generate.
 */
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.Opening
{
	public interface ISplitHorizontalyOnOpeningTopBottom
	{
		List<SplittingCurve> Generate();
	}
}
