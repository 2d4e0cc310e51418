/*
 * How a custom join item aligns with neighbouring items or with the core; each member carries a
 * localization key and a fallback caption.
 */
using MideLia.Revit.WPFStyles.Attributes;

namespace MideLia.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
	public enum JoinItemAllignType
	{
		/// <summary>
		/// Uses the key cNone, unlike the globalCaption keys of the other members.
		/// </summary>
		[LocalizationKeyAttribute("cNone", "None")]
		None,

		[LocalizationKeyAttribute("globalCaptionAttachToPrevious", "Previous End")]
		AttachToPrevious,

		[LocalizationKeyAttribute("globalCaptionAttachToNext", "Next Start")]
		AttachToNext,

		[LocalizationKeyAttribute("globalCaptionAttachJoinWithPrevious", "Previous Start")]
		JoinWithPrevious,

		[LocalizationKeyAttribute("globalCaptionAttachToCoreInside", "Core Inside")]
		JoinCoreInside,

		[LocalizationKeyAttribute("globalCaptionAttachToCoreOutside", "Core Outside")]
		JoinWithCoreOutside
	}
}
