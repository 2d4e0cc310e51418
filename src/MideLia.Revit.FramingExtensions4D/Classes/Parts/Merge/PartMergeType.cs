/*
 * How parts are merged: not at all, in one direction only, or in both directions in either order.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Parts.Merge
{
	public enum PartMergeType
	{
		[LocalizationKeyAttribute("globalCaptionNone", "None")]
		None,
		[LocalizationKeyAttribute("globalCaptionVerticalFirstHorizontalSecond", "Vertically & Horizontally")]
		VerticalFirstHorizontalSecond,
		[LocalizationKeyAttribute("globalCaptionHorizontalFirstVerticalSecond", "Horizontally & Vertically")]
		HorizontalFirstVerticalSecond,
		/// <summary>
		/// Invalid has no localization attribute and sits between captioned members, so its value
		/// is 3.
		/// </summary>
		Invalid,
		[LocalizationKeyAttribute("globalCaptionOnlyVertically", "Vertically")]
		VerticallyOnly,
		[LocalizationKeyAttribute("globalCaptionOnlyHorizontally", "Horizontally")]
		HorizontallyOnly
	}
}
