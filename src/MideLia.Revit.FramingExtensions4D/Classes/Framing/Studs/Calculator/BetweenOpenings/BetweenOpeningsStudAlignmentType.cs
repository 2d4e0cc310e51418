/*
 * Choices for aligning studs placed between openings with an opening side or the king studs; each
 * member carries a localization key and a fallback caption, and None is the default.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Studs.Calculator.BetweenOpenings
{
	public enum BetweenOpeningsStudAlignmentType
	{
		[Localized("globalCaptionNone", "None")]
		None,

		[Localized("globalCaptionAlignWithOpeningSides", "Opening - Right Side")]
		AlignWithOpeningSides,

		[Localized("globalCaptionAlignWithKingSides", "Right King - Left Side")]
		AlignWithOpeningKingSides,

		[Localized("globalCaptionAlignWithKingAxis", "Right King - Axis")]
		AlignWithOpeningKinAxis
	}
}
