/*
 * Reasons a split can happen, ranging from T joins and layer gaps to frame end settings.
 */
namespace MideLia.Revit.FramingExtensions4D.Classes.Split
{
	public enum SplitReasons
	{
		TJoin,
		GapInLayer,
		TopBottomPlateSplit,
		NoggingSplit,
		FrameEndSplitSettings
	}
}
