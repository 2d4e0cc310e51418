/*
 * Two ways to place corner braces, each carrying a localization key and a fallback caption.
 */
using MideLia.Revit.FramingExtensions4D.Classes.Utils;

namespace MideLia.Revit.FramingExtensions4D.Classes.Framing.Bracing
{
	public enum CornerBracePlacementType
	{
		[Localized("globalCaptionBraceBothEndsByOffsets", "by Offsets")]
		BothEndsByOffsets,
		[Localized("globalCaptionFixedAngle", "by Fixed Angle")]
		FixedSlope
	}
}
