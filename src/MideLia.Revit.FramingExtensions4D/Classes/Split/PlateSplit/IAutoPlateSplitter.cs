/*
 * Contract that calculates automatic plate splits as a list of split infos.
 */
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Split.PlateSplit
{
	public interface IAutoPlateSplitter
	{
		List<SegmentSplitInfo> CalculateAutoSplitsOfPlates();
	}
}
