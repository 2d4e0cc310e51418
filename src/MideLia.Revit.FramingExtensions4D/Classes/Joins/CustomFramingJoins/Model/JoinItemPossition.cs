/*
 * Position options for a custom join item: standard, inner, outer or center, with numbered sides
 * for the sided variants; each member carries a localization key and a fallback caption.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
	public enum JoinItemPossition
	{
		/// <summary>
		/// Standart is pinned to zero, so it is the default value; its key and caption spell it
		/// Standard.
		/// </summary>
		[LocalizationKeyAttribute("globalCaptionStandard", "Standard")]
		Standart = 0,

		[LocalizationKeyAttribute("globalCaptionInternalSide1", "Inner Side 1")]
		InternalSide1,

		[LocalizationKeyAttribute("globalCaptionInternalSide2", "Inner Side 2")]
		InternalSide2,

		[LocalizationKeyAttribute("globalCaptionExternalSide1", "Outer Side 1")]
		ExternalSide1,

		[LocalizationKeyAttribute("globalCaptionExternalSide2", "Outer Side 2")]
		ExternalSide2,

		[LocalizationKeyAttribute("globalCaptionCenterSide1", "Side 1 by Center")]
		CenterSide1,

		[LocalizationKeyAttribute("globalCaptionCenterSide2", "Side 2 by Center")]
		CenterSide2,

		[LocalizationKeyAttribute("globalCaptionCenter", "Center")]
		Center

	}
}
