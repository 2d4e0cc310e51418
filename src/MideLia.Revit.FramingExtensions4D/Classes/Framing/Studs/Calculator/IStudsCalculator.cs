/*
 * Contract that computes the left and right vertical frame segment groups for studs and returns
 * them through out parameters.
 */
using MideLia.Revit.FramingExtensions4D.Classes.DataClasses;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator
{
	public interface IStudsCalculator
	{
		void GetLeftRightStudGroups(
			out VerticalFrameSegmentGroup leftVerticalSegmentGroup,
			out VerticalFrameSegmentGroup rightVerticalSegmentGroup);

	}
}
