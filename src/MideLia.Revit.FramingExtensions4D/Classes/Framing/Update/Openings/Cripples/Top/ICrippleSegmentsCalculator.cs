/*
 * Contract that turns one set of cripple placement data into the list of vertical frame segments
 * to build.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using System.Collections.Generic;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top
{
	public interface ICrippleSegmentsCalculator
	{
		List<VerticalFrameSegment> Calculate(CripplePlacementData placementData);
	}
}
