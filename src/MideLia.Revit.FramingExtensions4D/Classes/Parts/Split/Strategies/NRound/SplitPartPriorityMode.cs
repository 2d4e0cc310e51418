/*
 * Whether part splitting prioritizes horizontal or vertical splits, or is Invalid.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Split.Strategies.NRound
{
	public enum SplitPartPriorityMode
	{
		PrioritizeHorizontal,
		PrioritizeVertical,

		Invalid
	}
}
